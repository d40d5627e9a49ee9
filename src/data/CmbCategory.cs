namespace data
{
	// コンビネーションで畑に付く効果(0～8は能力値)
	public enum CmbCategory
	{
		// 作業なしで成長、撮影スポット
		FrameChanger = 9,
		// 成長速度%
		KenkouInit = 10,
		// 能力値0～4の基本値に+%(BaseBonus + p)
		BaseBonus = 16,
	}
}
