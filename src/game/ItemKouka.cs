/*
 * Stores one item's accumulated values per human as a list of records and writes and reads them as
 * a flat sequence of ints. Serialize and Deserialize must keep the same field order, with the
 * record count written before the records.
 */
namespace game {
    using java.io;
    using java.util;
    using kairo.unity.util;
    public class ItemKouka {
        /// <summary>
        /// Leaves records_ null; only Deserialize or the other constructor creates the list.
        /// </summary>
        public ItemKouka() {
        }

        public ItemKouka(int itemId, int xi, int yi) {
            itemId_ = itemId;
            xi_ = xi;
            yi_ = yi;
            records_ = new Vector<ItemKouka.ItemKoukaRecord>();
        }

        /// <summary>
        /// Merges by human id_, so each human has at most one record. A repeat call adds value to
        /// the existing record and keeps the param from the first call.
        /// </summary>
        public void AddItemKoukaRecord(Human human, int param, int value) {
            bool found = false;
            for (int i = 0; i < records_.Size(); i++) {
                ItemKouka.ItemKoukaRecord itemKoukaRecord = records_.ElementAt(i);
                if (itemKoukaRecord.humanId_ == human.id_) {
                    itemKoukaRecord.value_ += value;
                    found = true;
                    break;
                }
            }
            if (!found) {
                ItemKouka.ItemKoukaRecord record = new ItemKouka.ItemKoukaRecord(human.id_, param, value);
                records_.AddElement(record);
            }
        }

        /// <summary>
        /// Walks backward so removing an entry does not shift unvisited ones and skip a match.
        /// </summary>
        public void RemoveItemKoukaRecord(Human human) {
            for (int i = records_.Size() - 1; i >= 0; i--) {
                ItemKouka.ItemKoukaRecord itemKoukaRecord = records_.ElementAt(i);
                if (itemKoukaRecord.humanId_ == human.id_) {
                    records_.RemoveElementAt(i);
                }
            }
        }

        public void Serialize(OutputStream os) {
            StreamUtil.WriteInt(os, itemId_);
            StreamUtil.WriteInt(os, xi_);
            StreamUtil.WriteInt(os, yi_);
            StreamUtil.WriteInt(os, frame_);
            StreamUtil.WriteInt(os, charaId_);
            StreamUtil.WriteInt(os, records_.Size());
            for (int i = 0; i < records_.Size(); i++) {
                ItemKouka.ItemKoukaRecord itemKoukaRecord = records_.ElementAt(i);
                itemKoukaRecord.Serialize(os);
            }
        }

        /// <summary>
        /// Replaces records_ with a fresh list, so any records held before are discarded rather
        /// than merged.
        /// </summary>
        public void Deserialize(InputStream stream) {
            itemId_ = StreamUtil.ReadInt(stream);
            xi_ = StreamUtil.ReadInt(stream);
            yi_ = StreamUtil.ReadInt(stream);
            frame_ = StreamUtil.ReadInt(stream);
            charaId_ = StreamUtil.ReadInt(stream);
            records_ = new Vector<ItemKouka.ItemKoukaRecord>();
            int count = StreamUtil.ReadInt(stream);
            for (int i = 0; i < count; i++) {
                ItemKouka.ItemKoukaRecord itemKoukaRecord = new ItemKouka.ItemKoukaRecord();
                itemKoukaRecord.Deserialize(stream);
                records_.AddElement(itemKoukaRecord);
            }
        }

        /// <summary>
        /// One human's share: the id_ it was recorded for, the param given at creation, and the
        /// running value total.
        /// </summary>
        public class ItemKoukaRecord {
            public ItemKoukaRecord() {
            }

            public ItemKoukaRecord(int humanId, int param, int value) {
                humanId_ = humanId;
                param_ = param;
                value_ = value;
            }

            public void Serialize(OutputStream os) {
                StreamUtil.WriteInt(os, humanId_);
                StreamUtil.WriteInt(os, param_);
                StreamUtil.WriteInt(os, value_);
            }

            public void Deserialize(InputStream stream) {
                humanId_ = StreamUtil.ReadInt(stream);
                param_ = StreamUtil.ReadInt(stream);
                value_ = StreamUtil.ReadInt(stream);
            }

            public int humanId_;

            public int param_;

            public int value_;
        }

        public int itemId_;

        public int xi_;

        public int yi_;

        public int frame_;

        public int charaId_;

        public Vector<ItemKouka.ItemKoukaRecord> records_;
    }
}
