/*
 * Builds the dialog-style SubForm variants: character or resident talk windows, event choice lists
 * and news pages. Each factory reads or receives tab-separated text from the AppData singleton. It
 * substitutes the argument and, when a save exists, fills name placeholders from save and
 * character data. It then sets the form's type_ and fields and, for talk and news, prepares a
 * TextLayout on the first page.
 */
using System;
using game;
using kairo.common.cfg;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using system;
using system.friend;
using UnityEngine;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		public static SubForm MakeTalkForm(int msgId, string arg, int charaId = -1)
		{
			AppData appData = AppData.GetInstance();
			// A talk entry is tab-separated: field 0 is the speaker index, field 1 the next index,
			// and every later field is one page of text.
			string text = AppData.talks_[msgId];
			if (arg != null)
			{
				text = StringUtil.Replace(text, arg);
			}
			string[] array = StringUtil.Split(text, "\t");
			int num = java.lang.JInteger.ParseInt(array[0]);
			if (charaId != -1)
			{
				num = charaId;
			}
			// A speaker of -1, from the entry or from charaId, hands the message to MakeTalkHuman
			// using the first resident's id_.
			if (num == -1)
			{
				return MakeTalkHuman(msgId, AppData.GetInstance().GetFirstResident().id_, arg);
			}
			if (appData.save_ != null)
			{
				text = StringUtil.Replace(text, "<name>", appData.save_.strs[0]);
				// num must be a valid characters_ index here, so any value other than -1 has to
				// name an existing character.
				text = StringUtil.Replace(text, "<charaname>", appData.characters_[num].name_);
				text = StringUtil.Replace(text, "<hisyoname>", appData.characters_[0].name_);
				array = StringUtil.Split(text, "\t");
			}
			SubForm subForm = new SubForm();
			subForm.talkArg_ = arg;
			subForm.type_ = 0;
			subForm.x_ = 0;
			subForm.y_ = 0;
			subForm.select_ = 0;
			subForm.humanCharaIndex_ = num;
			subForm.nextIndex_ = java.lang.JInteger.ParseInt(array[1]);
			subForm.textAry_ = new string[array.Length - 2];
			// Copies the page fields after the two header fields; an entry "3\t5\tHi\tBye" gives
			// textAry_ {"Hi","Bye"} and nextIndex_ 5.
			java.lang.JSystem.Arraycopy(array, 2, subForm.textAry_, 0, array.Length - 2);
			subForm.textIdx_ = 0;
			int[] sprite = main.AppData.GetInstance().resInterface_.seb[40].GetSprite(0, 1);
			subForm.textLay_ = new TextLayout();
			// The text area takes its width and height from sprite entries 4 and 5 of resource
			// seb[40].
			subForm.textLay_.SetSize(sprite[4], sprite[5]);
			subForm.textLay_.SetSpeed(3000);
			subForm.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
			subForm.textLay_.SetLineSpace(4);
			subForm.textLay_.SetText(subForm.textAry_[subForm.textIdx_]);
			if (Config.DEBUG)
			{
				subForm.textLay_.SetTextCheckSize(-1);
			}
			return subForm;
		}

		/// <summary>
		/// Takes raw text with no header fields, so every tab field is a page and nextIndex_ stays
		/// -1.
		/// </summary>
		public static SubForm MakeTalkForm(int characterIndex, string text, string arg)
		{
			AppData appData = AppData.GetInstance();
			if (arg != null)
			{
				text = StringUtil.Replace(text, arg);
			}
			if (appData.save_ != null)
			{
				text = StringUtil.Replace(text, "<name>", appData.save_.strs[0]);
				text = StringUtil.Replace(text, "<charaname>", appData.characters_[characterIndex].name_);
				text = StringUtil.Replace(text, "<hisyoname>", appData.characters_[0].name_);
			}
			SubForm subForm = new SubForm();
			subForm.talkArg_ = arg;
			subForm.type_ = 0;
			subForm.x_ = 0;
			subForm.y_ = 0;
			subForm.select_ = 0;
			subForm.humanCharaIndex_ = characterIndex;
			subForm.nextIndex_ = -1;
			subForm.textAry_ = StringUtil.Split(text, "\t");
			subForm.textIdx_ = 0;
			int[] sprite = main.AppData.GetInstance().resInterface_.seb[40].GetSprite(0, 1);
			subForm.textLay_ = new TextLayout();
			subForm.textLay_.SetSize(sprite[4], sprite[5]);
			subForm.textLay_.SetSpeed(3000);
			subForm.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
			subForm.textLay_.SetLineSpace(4);
			subForm.textLay_.SetText(subForm.textAry_[subForm.textIdx_]);
			if (Config.DEBUG)
			{
				subForm.textLay_.SetTextCheckSize(-1);
			}
			return subForm;
		}

		public static SubForm MakeTalkHuman(int msgId, int humanIndex, string arg)
		{
			AppData appData = AppData.GetInstance();
			// Uses the same entry layout as MakeTalkForm, but field 0 is ignored; the speaker
			// comes from humanIndex and is stored in human_.
			string text = AppData.talks_[msgId];
			if (arg != null)
			{
				text = StringUtil.Replace(text, arg);
			}
			if (appData.save_ != null)
			{
				text = StringUtil.Replace(text, "<name>", appData.save_.strs[0]);
				text = StringUtil.Replace(text, "<hisyoname>", appData.characters_[0].name_);
				text = StringUtil.Replace(text, "<name>", appData.GetHuman(humanIndex).GetName());
				text = StringUtil.Replace(text, "<myname>", MyFriend.GetInstance().GetFriendName());
			}
			string[] array = StringUtil.Split(text, "\t");
			SubForm subForm = new SubForm();
			subForm.talkArg_ = arg;
			subForm.type_ = 0;
			subForm.x_ = 0;
			subForm.y_ = 0;
			subForm.select_ = 0;
			subForm.human_ = appData.GetHuman(humanIndex);
			subForm.nextIndex_ = java.lang.JInteger.ParseInt(array[1]);
			subForm.textAry_ = new string[array.Length - 2];
			java.lang.JSystem.Arraycopy(array, 2, subForm.textAry_, 0, array.Length - 2);
			subForm.textIdx_ = 0;
			int[] sprite = main.AppData.GetInstance().resInterface_.seb[40].GetSprite(0, 1);
			subForm.textLay_ = new TextLayout();
			subForm.textLay_.SetSize(sprite[4], sprite[5]);
			subForm.textLay_.SetSpeed(3000);
			subForm.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
			subForm.textLay_.SetLineSpace(4);
			subForm.textLay_.SetText(subForm.textAry_[subForm.textIdx_]);
			return subForm;
		}

		public static SubForm MakeEvent(string var_event, string arg)
		{
			AppData appData = AppData.GetInstance();
			var_event = StringUtil.Replace(var_event, arg);
			if (appData.save_ != null)
			{
				var_event = StringUtil.Replace(var_event, "<name>", appData.save_.strs[0]);
			}
			string[] events = StringUtil.Split(var_event, "\t");
			SubForm subForm = new SubForm();
			subForm.eventIds_ = new int[events.Length];
			subForm.eventTexts_ = new string[events.Length];
			for (int i = 0; i < events.Length; i++)
			{
				// Each event field is "id&text"; "1&Yes\t2&No" gives eventIds_ {1,2}, eventTexts_
				// {"Yes","No"}.
				string[] pair = StringUtil.Split(events[i], "&", false, false, false);
				subForm.eventIds_[i] = java.lang.JInteger.ParseInt(pair[0]);
				subForm.eventTexts_[i] = pair[1];
			}
			subForm.type_ = 3;
			// type_ becomes 47 rather than 3 when the first event id is 1.
			if (subForm.eventIds_[0] == 1)
			{
				subForm.type_ = 47;
			}
			subForm.x_ = 0;
			subForm.y_ = 0;
			subForm.select_ = 0;
			subForm.eventAnim_ = new int[4];
			return subForm;
		}

		public static SubForm MakeNews(int id, string arg)
		{
			AppData appData = AppData.GetInstance();
			string text = StringUtil.Replace(appData.newsTexts_[id], arg);
			if (appData.save_ != null)
			{
				text = StringUtil.Replace(text, "<name>", appData.save_.strs[0]);
			}
			SubForm subForm = new SubForm();
			subForm.type_ = 7;
			subForm.x_ = 0;
			subForm.y_ = 0;
			subForm.select_ = 0;
			subForm.text_ = text;
			subForm.textLay_ = new TextLayout(false, true);
			// Width is 160 for non-Jp text and 158 for Jp. Non-Jp text also gets a larger line
			// space and a fixed font size.
			subForm.textLay_.SetSize(146 + ((!Jp()) ? 14 : 12), 106f);
			if (!Jp())
			{
				subForm.textLay_.SetLineSpace(8);
				subForm.textLay_.SetFontSize(10);
			}
			else
			{
				subForm.textLay_.SetLineSpace(6);
			}
			subForm.textLay_.SetColor(Graphics.GetColorOfRGB(80, 79, 75));
			subForm.textLay_.SetText(text);
			// Flush runs before GetHeight so that the page count below uses the height of the
			// laid-out text.
			subForm.textLay_.Flush();
			subForm.page_ = 0;
			// Line space is added to the height before dividing by 18 to count lines, and +5 then
			// /6 rounds up to pages of six lines. In whole numbers, a Jp height of 100 gives
			// 106/18 = 5 lines and (5+5)/6 = 1 page.
			subForm.pagesNum_ = ((subForm.textLay_.GetHeight() + ((!Jp()) ? 8 : 6)) / 18 + 5) / 6;
			// text_ is overwritten with the news title; the body is kept only in textLay_.
			subForm.text_ = appData.newsTitles_[id];
			return subForm;
		}
	}
}
