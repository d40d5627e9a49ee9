/*
 * Draws one frame of the pop-up window chosen by type_, testing it against a chain of window
 * kinds; the first match draws and returns, and any other kind is handed to _draw3. The branches
 * read the form's fields (type_, page_, frame_, frame2_, update_, step_, value0_–value2_, ary1_,
 * ary2_, chipModel_, hatakedata_, human_, contestData_) and the shared apdat_ resources.
 * Animations are timed by comparing frame_ with fixed start frames. Most announcement windows
 * share one layout: a window, a centred event picture, a text box whose clip grows to unroll the
 * message, effect sprites, and a continue marker once the unroll has finished. No input is handled
 * here; branches only register touch areas and ids through surface.GameView.AddTouch.
 */
using UnityEngine;
using game;


namespace form {

public partial class SubForm : MyFormBase{

	/// <summary>
	/// Each branch ends in return, so at most one window kind is drawn per call, and the first
	/// branch whose type_ test matches wins. Many branches index eventIds_[0], resEvents_, ary1_
	/// and similar fields without checks, so those must already hold the data for the current
	/// window kind when the first draw happens.
	/// </summary>
	private void _draw2(kairo.unity.ui.Graphics g)
	{
		// _useSc is true only when a save is loaded and its ints[10] is non-zero. Of the branches
		// below, only type_ 20 reads it, to decide whether to wash the whole screen before drawing
		// its window.
		bool _useSc = apdat_.save_!=null && apdat_.save_.ints[10]!=0;

		// Facility announcement for chipModel_: the centred event picture, a 65-pixel text box
		// under it, and the model drawn in a 120×64 panel over the centre of the picture.
		if (type_==11) {
			string title = LT("新しい施設");
			// ret1 is the window rectangle, read through the WNDRET_ indices; every position in
			// this branch is derived from it.
			int[] ret1 = DrawWindow (g, WINDOW_WIDTH, WINDOW_HEIGHT, title, 0, 0, 0, 0);

			int eventId=eventIds_[0];
			// wd and ht are the width and height of the event picture's bounding rect. The picture
			// is centred horizontally in the window and placed 22 pixels below the window top.
			// Example: a window 240 wide with wd 200 puts imgRect[0] at left+20.
			int wd=resEvents_[eventId].seb[0].GetBoundingRect()[2];
			int ht=resEvents_[eventId].seb[0].GetBoundingRect()[3];
			int[] imgRect=new int[]{ 
				ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-wd)/2, 
				ret1[WNDRET_TOP]+22, 
				wd, ht
			};
			// The clip keeps frame 0 of the event picture inside its own rectangle, and the
			// PopClip right after it restores the previous clip before the text box is drawn.
			g.ClipRect(imgRect[0],imgRect[1],imgRect[2],imgRect[3],true);
			resEvents_[eventId].seb[0].DrawFrame(g, imgRect[0],imgRect[1], resEvents_[eventId].img, 0,-1);
			g.PopClip();

			int w2=wd;
			int h2=65;
			// ey places the text box 2 pixels below the picture. ret2 is the rectangle that
			// DrawBox2UVWH returns, and every later text clip and the continue marker are
			// positioned from it.
			int ey=imgRect[1]+ imgRect[3]+2;
			int[] ret2=apdat_.DrawBox2UVWH(g, imgRect[0],ey, w2,h2,0 );
			g.SetColor(main.AppData.COLOR_BLACK);

			// 建物情報の表示
			int boxW=120;
			int boxH=64;
			int boxY=imgRect[1]+(imgRect[3]-boxH)/2;
			int boxX=imgRect[0]+(imgRect[2]-boxW)/2;
			// Frame for the panel: chipModel_.frame_ clamped to at least 0, replaced by
			// mapchip_.GetFrame() when a map chip is attached, so the panel shows the same frame
			// as the placed chip.
			int frm=main.AppData.ClampMin(chipModel_.frame_, 0);
			if (mapchip_!=null) {
				frm=mapchip_.GetFrame();
			}
			int[] ret3=null;
			// Models whose type_ is 4 or 16 do not pass the model to DrawChipModelPanel. They get
			// an empty panel (-1) plus a frame of resCom_ seb[24] chosen by id_: 78 gives 6, 19
			// gives 3, 17 gives 4, 18 gives 5, and any other id gives 0.
			if (chipModel_.type_!=4 && chipModel_.type_!=16) {
				ret3=DrawChipModelPanel(g, boxX,boxY, boxW, boxH, chipModel_, frm, false);
			}else{
				ret3=DrawChipModelPanel(g, boxX,boxY, boxW, boxH, -1, frm, false, true, false, false);
				int typeHat=0;
				if (chipModel_.id_==78) {
					typeHat=6;
				}
				if (chipModel_.id_==19) {
					typeHat=3;
				}
				if (chipModel_.id_==17) {
					typeHat=4;
				}
				if (chipModel_.id_==18) {
					typeHat=5;
				}
				// The seb[24] frame is centred for a width of 68 and drawn 32 pixels below the
				// panel top. With boxW 120 it lands at boxX+27.
				apdat_.resCom_.seb[24].DrawFrame(g,
					 boxX+(boxW-68)/2+1, 
					 boxY+32, 
					apdat_.resCom_.img, typeHat ,-1);
			}
			// ret3 holds the panel rectangle as x, y, w, h, and the effects below are anchored to
			// it.
			int x=ret3[0];
			int y=ret3[1];
			int w=ret3[2];
			int h=ret3[3];
			// The same seb[28] animation runs at three spots around the panel. The copies are
			// offset by 0, 3 and 6 frames and wrapped with GetMaxFrame, so they stay out of step.
			// Example: with 8 frames and frame_ 10 they show frames 2, 5 and 0.
			int wu=frame_%apdat_.resCom_.seb[28].GetMaxFrame();
			apdat_.resCom_.seb[28].DrawFrame(g, x+22,y+19, apdat_.resCom_.img,wu,-1);
			wu=(frame_+3)%apdat_.resCom_.seb[28].GetMaxFrame();
			apdat_.resCom_.seb[28].DrawFrame(g, x+31,y+h-15, apdat_.resCom_.img,wu,-1);
			wu=(frame_+6)%apdat_.resCom_.seb[28].GetMaxFrame();
			apdat_.resCom_.seb[28].DrawFrame(g, x+w-22,y+29, apdat_.resCom_.img,wu,-1);


			// お星様
			int ef=30;
			// ef (30) is the moment of the reveal. seb[60] plays once, starting at frame 0 when
			// frame_ is 30 and running to its last frame, and it is not drawn outside that span.
			if (frame_>=ef && frame_<ef+apdat_.resCom_.seb[60].GetMaxFrame()) {
				int f=frame_-ef;
				apdat_.resCom_.seb[60].DrawFrame(g, x+w/2, y+h/2, apdat_.resCom_.img,f,-1);
			}
			// 左右のエフェクト
			if (frame_>=ef+8) {
				// From frame 38 a looping effect is drawn 12 pixels above the panel. The
				// unique-model case (value1_ 1 with FLAG_UNIQUE) uses seb[88], and every other
				// case uses seb[89]. The same test picks the message further down.
				int f=frame_-(ef+8);
				if (value1_==1 && chipModel_.Check(data.ChipModel.FLAG_UNIQUE)) {
					f%=apdat_.resCom_.seb[88].GetMaxFrame();
					apdat_.resCom_.seb[88].DrawFrame(g, x+w/2, y-12, apdat_.resCom_.img,f,-1);
				}else{
					f%=apdat_.resCom_.seb[89].GetMaxFrame();
					apdat_.resCom_.seb[89].DrawFrame(g, x+w/2, y-12, apdat_.resCom_.img,f,-1);
				}
			}

			// 星が流れていく
			int starY=imgRect[1]+110;
			// fLR lags frame_ by ef. Before frame 30, C#'s remainder of a negative dividend is
			// zero or negative ((10-30)%8 is -4), so the value is clamped to 0 and the side
			// animation holds its first frame until the reveal.
			int fLR=(frame_-ef)%apdat_.resCom_.seb[41].GetMaxFrame();
			if (fLR<0) {
				fLR=0;
			}
			// seb[41] on the left and seb[42] on the right share fLR and sit 24 pixels in from the
			// picture's edges, at scale 100.
			apdat_.DrawSebScale2(g, imgRect[0]+24, starY, apdat_.resCom_.seb[41], fLR, 100, null, null, null);
			apdat_.DrawSebScale2(g, imgRect[0]+imgRect[2]-24, starY, apdat_.resCom_.seb[42], fLR, 100, null, null, null);

			// magicS counts frames since the reveal, floored at 0. Easing is given 0 and ret2[3]
			// as its end values and 40 as its span, so the clip height grows to the full box and
			// the message unrolls from the top between frames 30 and 70.
			int magicS=frame_-ef;
			if (magicS<0) {
				magicS=0;
			}
			int wordH=kairo.unity.graph.Graph.Easing(0, ret2[3], 40, magicS, 0);
			// SetClip, not ClipRect, limits the text to the unrolled height. It is released with
			// ClearClip rather than popped, so it does not touch the clip stack used by
			// ClipRect/PopClip.
			g.SetClip(ret2[0],ret2[1],ret2[2],wordH);
			string word;
			// With value1_ 1 and a unique model, the message says the number that can be placed
			// went up; otherwise it says the facility can now be placed. Both versions fill <0>
			// with chipModel_.name_.
			if (value1_==1 && chipModel_.Check(data.ChipModel.FLAG_UNIQUE)) {
				word=LT("<co=003CFF>『<0>』</co>の\n設置できる数が\n増えました!!");
				word=kairo.unity.util.StringUtil.Replace (word,""+chipModel_.name_);
			}else{
				word=LT("<co=003CFF>『<0>』</co>が\n設置可能になりました!!");
				word=kairo.unity.util.StringUtil.Replace (word,""+chipModel_.name_);
			}
			kairo.unity.ui.TextLayout.Draw (g, word, ret2[0]+2, ret2[1]+2, ret2[2]-4,ret2[3]-4,
				main.AppData.COLOR_BLACK, 4, 34);
			g.ClearClip();
			// The seb[8] continue marker appears at frame 80, ten frames after the 40-frame unroll
			// that started at frame 30 has finished.
			if (frame_>=80) {
				apdat_.resCom_.seb[8].Draw(g, ret2[0]+ret2[2]-8,ret2[1]+ret2[3]-5, apdat_.resCom_.img,-1);
			}
			
			// The whole-window touch (id 2, option 2) is registered again on every draw of this
			// window.
			surface.GameView.AddTouch(2, kairo.unity.surface.TouchOption.Create(2));
			return;
		}
		// Same layout as the facility window, but the title fills <0> with TYPE_NAME for
		// hatakedata_.type_, and the panel shows hatakedata_ itself on a 64×64 gradation box.
		if (type_==TYPE_NEW_HATAKE) {
			string title = kairo.unity.util.StringUtil.Replace(LT ("新しい<0>"),""+data.HatakeData.TYPE_NAME[hatakedata_.type_]);
			int[] ret1 = DrawWindow (g, WINDOW_WIDTH, WINDOW_HEIGHT, title, 0, 0, 0, 0);

			int eventId=eventIds_[0];
			int wd=resEvents_[eventId].seb[0].GetBoundingRect()[2];
			int ht=resEvents_[eventId].seb[0].GetBoundingRect()[3];
			int[] imgRect=new int[]{ 
				ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-wd)/2, 
				ret1[WNDRET_TOP]+22, 
				wd, ht
			};
			g.ClipRect(imgRect[0],imgRect[1],imgRect[2],imgRect[3],true);
			resEvents_[eventId].seb[0].DrawFrame(g, imgRect[0],imgRect[1], resEvents_[eventId].img, 0,-1);
			g.PopClip();

			// お星様
			int ef=30;

			// 星
			int starY=imgRect[1]+110;
			int starScale=100;
			int starMarginX=24;
			int fLR=(frame_-ef)%apdat_.resCom_.seb[41].GetMaxFrame();
			if (fLR<0) {
				fLR=0;
			}
			// Here the side animations are clipped 1 pixel inside the picture, so they cannot
			// reach past its edge.
			g.ClipRect(imgRect[0]+1,imgRect[1]+1,imgRect[2]-2,imgRect[3]-2,true);
			apdat_.DrawSebScale2(g, imgRect[0]+starMarginX, starY, apdat_.resCom_.seb[41], fLR, starScale, null, null, null);
			apdat_.DrawSebScale2(g, imgRect[0]+imgRect[2]-starMarginX, starY, apdat_.resCom_.seb[42], fLR, starScale, null, null, null);
			g.PopClip();
			
			int w2=wd;
			int h2=65;
			int ey=imgRect[1]+ imgRect[3]+2;
			int[] ret2=apdat_.DrawBox2UVWH(g, imgRect[0],ey, w2,h2,0 );
			g.SetColor(main.AppData.COLOR_BLACK);
			
			// 畑情報の表示
			int boxW=64;
			int boxH=64;
			int boxY=imgRect[1]+(imgRect[3]-boxH)/2;
			int boxX=imgRect[0]+(imgRect[2]-boxW)/2;
			// ret3 is the 64×64 gradation box centred on the picture. The farm drawing is anchored
			// inside it according to its model's sizeHeight_.
			int[] ret3=apdat_.DrawBuildBackGradation2(g, boxX,boxY, boxW, boxH);
			// Default anchor in a 64-pixel box: atX = x+32-12 = x+20 and atY = y+64-12-3+12 =
			// y+61. sizeHeight_ 1 moves it to (x+8, y+32) and sizeHeight_ 2 moves it to (x+8,
			// y+40); any other height keeps the default.
			int ofx=24;
			int ofy=12;
			int atX=ret3[0]+ret3[2]/2-ofx/2;
			int atY=ret3[1]+ret3[3]-ofy-3 + 12;
			data.ChipModel chipApp=hatakedata_.GetChipModel();
			if (chipApp.sizeHeight_==1) {
				atX=ret3[0]+ret3[2]/2-ofx;
				atY=ret3[1]+ret3[3]/2;
			}else if (chipApp.sizeHeight_==2) {
				atX=ret3[0]+ret3[2]/2-ofx;
				atY=ret3[1]+ret3[3]-ofy*2;
			}
			// The clip sits 3 pixels inside the box, so the drawing cannot cover the box border.
			g.ClipRect(ret3[0]+3,ret3[1]+3,ret3[2]-6,ret3[3]-6,true);
			hatakedata_.Draw(g, atX,atY);
			g.PopClip();

			// お星様
			if (frame_>=ef && frame_<ef+apdat_.resCom_.seb[60].GetMaxFrame()) {
				int f=frame_-ef;
				apdat_.resCom_.seb[60].DrawFrame(g, ret3[0]+ret3[2]/2, ret3[1]+ret3[3]/2, apdat_.resCom_.img,f,-1);
			}
			// 左右のエフェクト
			if (frame_>=ef+8) {
				int f=frame_-(ef+8);
				// Only seb[89] is used here; this window has no seb[88] case.
				f%=apdat_.resCom_.seb[89].GetMaxFrame();
				apdat_.resCom_.seb[89].DrawFrame(g, ret3[0]+ret3[2]/2, ret3[1]-12, apdat_.resCom_.img,f,-1);
			}

			int magicS=frame_-ef;
			if (magicS<0) {
				magicS=0;
			}
			int wordH=kairo.unity.graph.Graph.Easing(0, ret2[3], 40, magicS, 0);
			g.SetClip(ret2[0],ret2[1],ret2[2],wordH);
			string word=LT("<co=003CFF>『<0>』</co>を\n育てられるようになりました!!");
			word=kairo.unity.util.StringUtil.Replace (word,""+hatakedata_.name_);
			
			// The message fills the whole text box here, without the 2-pixel inset used in the
			// facility window.
			kairo.unity.ui.TextLayout.Draw (g, word, ret2[0], ret2[1],ret2[2],ret2[3],
				main.AppData.COLOR_BLACK, 4, 34);
			g.ClearClip();
			if (frame_>=80) {
				apdat_.resCom_.seb[8].Draw(g, ret2[0]+ret2[2]-8,ret2[1]+ret2[3]-5, apdat_.resCom_.img,-1);
			}

			surface.GameView.AddTouch(2, kairo.unity.surface.TouchOption.Create(2));
			return;
		}

		// Announcement for characters_[value1_]: the character stands on the picture, a speech
		// balloon appears from frame 80, and the character's category name and gender icon are
		// shown above the message.
		if (type_==TYPE_NEW_CUSTOMER) {
			string title = LT("新しい買い物客");
			int[] ret1 = DrawWindow (g, WINDOW_WIDTH, WINDOW_HEIGHT, title, 0, 0, 0, 0);
			
			int eventId=eventIds_[0];
			int wd=resEvents_[eventId].seb[0].GetBoundingRect()[2];
			int ht=resEvents_[eventId].seb[0].GetBoundingRect()[3];
			int[] imgRect=new int[]{ 
				ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-wd)/2, 
				ret1[WNDRET_TOP]+22, 
				wd, ht
			};
			g.ClipRect(imgRect[0],imgRect[1],imgRect[2],imgRect[3],true);
			resEvents_[eventId].seb[0].DrawFrame(g, imgRect[0],imgRect[1], resEvents_[eventId].img, 0,-1);
			g.PopClip();
			
			int w2=wd;
			int h2=65;
			int ey=imgRect[1]+ imgRect[3]+2;
			int[] ret2=apdat_.DrawBox2UVWH(g, imgRect[0],ey, w2,h2,0 );
			g.SetColor(main.AppData.COLOR_BLACK);
			
			// 顧客情報の表示
			int cx=imgRect[0]+imgRect[2]/2;
			// cx is the picture's horizontal centre and cy is 92 pixels below its top. The
			// character, the balloon and seb[60] are all placed from this point.
			int cy=imgRect[1]+100-8;
			apdat_.characters_[value1_].Draw(g, cx, cy, 10, 0);
			// 吹き出し
			if (frame_>=80){
				// frame_/10%2 alternates between 0 and 1 every ten frames, so the balloon bobs by
				// one pixel.
				apdat_.DrawFukidashi(g, cx, cy-25 +frame_/10%2, 0);
			}
			
			// お星様
			int ef=30;
			if (frame_>=ef && frame_<ef+apdat_.resCom_.seb[60].GetMaxFrame()) {
				int f=frame_-ef;
				apdat_.resCom_.seb[60].DrawFrame(g, cx, cy-18, apdat_.resCom_.img,f,-1);
			}
			// 左右のエフェクト
			if (frame_>=ef+8) {
				int f=frame_-(ef+8);
				f%=apdat_.resCom_.seb[89].GetMaxFrame();
				// The looping effect sits 40 pixels below the window top instead of above a panel,
				// because this window has no panel.
				apdat_.resCom_.seb[89].DrawFrame(g, cx, ret1[WNDRET_TOP]+16+24, apdat_.resCom_.img,f,-1);
			}
			
			int starY=imgRect[1]+100;
			// The four side sprites share one frame index wrapped by seb[41]'s length: seb[43] at
			// both outer positions, and seb[41] and seb[42] 20 pixels further in.
			int fLR=(frame_-ef)%apdat_.resCom_.seb[41].GetMaxFrame();
			if (fLR<0) {
				fLR=0;
			}
			apdat_.DrawSebScale2(g, imgRect[0]+24, starY, apdat_.resCom_.seb[43], fLR, 100, null, null, null);
			apdat_.DrawSebScale2(g, imgRect[0]+24+20, starY, apdat_.resCom_.seb[41], fLR, 100, null, null, null);
			apdat_.DrawSebScale2(g, imgRect[0]+imgRect[2]-24-20, starY, apdat_.resCom_.seb[42], fLR, 100, null, null, null);
			apdat_.DrawSebScale2(g, imgRect[0]+imgRect[2]-24, starY, apdat_.resCom_.seb[43], fLR, 100, null, null, null);

			int magicS=frame_-ef;
			if (magicS<0) {
				magicS=0;
			}
			int wordH=kairo.unity.graph.Graph.Easing(0, ret2[3], 40, magicS, 0);
			g.SetClip(ret2[0],ret2[1],ret2[2],wordH);
			string word=LT("<co=003CFF>『<0>』</co>が\n訪れるようになりました!!");
			word=kairo.unity.util.StringUtil.Replace (word,""+apdat_.characters_[value1_].name_);
			
			// The message starts 16 pixels lower than in the other windows to leave room for the
			// category line drawn after it.
			kairo.unity.ui.TextLayout.Draw (g, word, ret2[0], ret2[1]+16,ret2[2],ret2[3]-16,
				main.AppData.COLOR_BLACK, 4, 34);
			{
				// The category name and a 16-pixel gender icon are centred as one unit. The start
				// is (box width − name width − 16)/2; the icon goes there and the text 16 pixels
				// to its right. Example: box 200 and name 60 put the icon at +62 and the text at
				// +78. Both are drawn under the growing clip, so they unroll with the message.
				data.CharaCategoryData data2=apdat_.characters_[value1_].GetCharaCategory();
				g.SetColor(main.AppData.COLOR_BLUE);
				int name_w=g.StringWidth(data2.name_);
				g.DrawString(data2.name_, ret2[0]+(ret2[2]-name_w-16)/2+16, ret2[1]+10, 1);
				// seb[199] is indexed directly by data2.gender_.
				apdat_.resCom_.seb[199].DrawFrame(g, ret2[0]+(ret2[2]-name_w-16)/2, ret2[1]+10-1, apdat_.resCom_.img, data2.gender_, -1);
			}
			
			g.ClearClip();
			if (frame_>=80) {
				apdat_.resCom_.seb[8].Draw(g, ret2[0]+ret2[2]-8,ret2[1]+ret2[3]-5, apdat_.resCom_.img,-1);
			}
			g.ClearClip();
			surface.GameView.AddTouch(2, kairo.unity.surface.TouchOption.Create(2));
			return;
		}
		
		// Hat window. human_ is first drawn wearing its current accessory, then the hat in value0_
		// falls onto the figure and replaces it.
		if (type_==16) {
			string title = LT("新しい帽子");
			int[] ret1 = DrawWindow (g, WINDOW_WIDTH, WINDOW_HEIGHT, title, 0, 0, 0, 0);
			
			int eventId=eventIds_[0];
			int wd=resEvents_[eventId].seb[0].GetBoundingRect()[2];
			int ht=resEvents_[eventId].seb[0].GetBoundingRect()[3];
			int[] imgRect=new int[]{ 
				ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-wd)/2, 
				ret1[WNDRET_TOP]+22, 
				wd, ht
			};
			g.ClipRect(imgRect[0],imgRect[1],imgRect[2],imgRect[3],true);
			resEvents_[eventId].seb[0].DrawFrame(g, imgRect[0],imgRect[1], resEvents_[eventId].img, 0,-1);
			g.PopClip();
			
			int w2=wd;
			int h2=65;
			int ey=imgRect[1]+ imgRect[3]+2;
			int[] ret2=apdat_.DrawBox2UVWH(g, imgRect[0],ey, w2,h2,0 );
			g.SetColor(main.AppData.COLOR_BLACK);
			
			int ef=30;
			// t counts from the reveal frame 30. Before t reaches 0 the figure uses motion 18, and
			// from t 0 it uses motion 50. The falling hat is drawn while t is 0–11, the worn hat
			// switches to value0_ at t 12, and t 12–15 offsets the figure by one pixel.
			int t=frame_-ef;
			int cx=imgRect[0]+imgRect[2]/2;
			int cy=imgRect[1]+100-8;
			int jump=0;
			int motion=18;
			int hat=human_.GetClothAccessory1();
			if (t>=0) {
				motion=50;
			}
			if (t>=12 && t<16) {
				jump=1;
			}
			if (t>=12) {
				hat=value0_;
			}
			apdat_.DrawCharacter(g, human_.characterIndex_, cx, cy+jump, motion, 0, 0, human_.GetClothBody(), hat, -1, 100);
			// 帽子が落ちてくる
			if (t>=0 && t<12) {
				int hatY=cy;
				// hatY starts 60 pixels above cy and eases to cy over 12 frames. This second
				// DrawCharacter call passes -1 where the first call passes the body cloth.
				hatY+=kairo.unity.graph.Graph.Easing(-60, 0, 12, t, -50);
				apdat_.DrawCharacter(g, human_.characterIndex_, cx, hatY, 50, 0, 0, -1, value0_, -1, 100);
			}
			
			// お星様
			if (frame_>=ef && frame_<ef+apdat_.resCom_.seb[60].GetMaxFrame()) {
				int f=frame_-ef;
				apdat_.resCom_.seb[60].DrawFrame(g, cx, cy-60-18, apdat_.resCom_.img,f,-1);
			}
			if (frame_>=ef+8) {
				int f=frame_-(ef+8);
				f%=apdat_.resCom_.seb[89].GetMaxFrame();
				apdat_.resCom_.seb[89].DrawFrame(g, cx, ret1[WNDRET_TOP]+16+24, apdat_.resCom_.img,f,-1);
			}
			// 吹き出し
			if (frame_>=80){
				apdat_.DrawFukidashi(g, cx, cy-25 +frame_/10%2, 14);
			}
			
			int magicS=frame_-ef;
			if (magicS<0) {
				magicS=0;
			}
			int wordH=kairo.unity.graph.Graph.Easing(0, ret2[3], 40, magicS, 0);
			g.SetClip(ret2[0],ret2[1],ret2[2],wordH);
			string word=LT("新しい帽子を\n手に入れました!!");
			word=kairo.unity.util.StringUtil.Replace (word,""+apdat_.characters_[value1_].name_);
			
			kairo.unity.ui.TextLayout.Draw (g, word, ret2[0], ret2[1],ret2[2],ret2[3],
				main.AppData.COLOR_BLACK, 4, 34);
			g.ClearClip();
			if (frame_>=80) {
				apdat_.resCom_.seb[8].Draw(g, ret2[0]+ret2[2]-8,ret2[1]+ret2[3]-5, apdat_.resCom_.img,-1);
			}
			g.ClearClip();
			surface.GameView.AddTouch(2, kairo.unity.surface.TouchOption.Create(2));
			return;
		}
		
		// Money window: value1_ is drawn as a money figure in an 80×80 gradation box centred on
		// the picture, with seb[88] as the looping effect above it.
		if (type_==66) {
			string title = LT("お金GET!!");
			int[] ret1 = DrawWindow (g, WINDOW_WIDTH, WINDOW_HEIGHT, title, 
			                         16, 5, 5, 0);
			
			int eventId=eventIds_[0];
			int wd=resEvents_[eventId].seb[0].GetBoundingRect()[2];
			int ht=resEvents_[eventId].seb[0].GetBoundingRect()[3];
			int[] imgRect=new int[]{ 
				ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-wd)/2, 
				ret1[WNDRET_TOP]+22, 
				wd, ht
			};
			g.ClipRect(imgRect[0],imgRect[1],imgRect[2],imgRect[3],true);
			resEvents_[eventId].seb[0].DrawFrame(g, imgRect[0],imgRect[1], resEvents_[eventId].img, 0,-1);
			g.PopClip();
			
			int w2=wd;
			int h2=65;
			int ey=imgRect[1]+ imgRect[3]+2;
			int[] ret2=apdat_.DrawBox2UVWH(g, imgRect[0],ey, w2,h2,0 );
			g.SetColor(main.AppData.COLOR_BLACK);
			
			int boxW=80;
			int boxH=80;
			int boxY=imgRect[1]+(imgRect[3]-boxH)/2;
			int boxX=imgRect[0]+(imgRect[2]-boxW)/2;
			int[] ret3=apdat_.DrawBuildBackGradation2(g, boxX,boxY, boxW, boxH);

			// 金額
			apdat_.DrawNumMoneyImage(g, 20, "", value1_,"",
			    ret3[0]+ret3[2]/2,ret3[1]+ret3[3]/2,0,34);
						
			// お星様
			int ef=30;
			if (frame_>=ef && frame_<ef+apdat_.resCom_.seb[60].GetMaxFrame()) {
				int f=frame_-ef;
				apdat_.resCom_.seb[60].DrawFrame(g, ret3[0]+ret3[2]/2, ret3[1]+ret3[3]/2, apdat_.resCom_.img,f,-1);
			}
			// 左右のエフェクト
			if (frame_>=ef+8) {
				int f=frame_-(ef+8);
				f%=apdat_.resCom_.seb[88].GetMaxFrame();
				apdat_.resCom_.seb[88].DrawFrame(g, ret3[0]+ret3[2]/2, ret3[1]-10, apdat_.resCom_.img,f,-1);
			}				
			
			int starY=imgRect[1]+100;
			int fLR=(frame_-ef)%apdat_.resCom_.seb[41].GetMaxFrame();
			if (fLR<0) {
				fLR=0;
			}
			apdat_.DrawSebScale2(g, imgRect[0]+24, starY, apdat_.resCom_.seb[41], fLR, 100, null, null, null);
			apdat_.DrawSebScale2(g, imgRect[0]+imgRect[2]-24, starY, apdat_.resCom_.seb[42], fLR, 100, null, null, null);
			
			int magicS=frame_-ef;
			if (magicS<0) {
				magicS=0;
			}
			int wordH=kairo.unity.graph.Graph.Easing(0, ret2[3], 40, magicS, 0);
			g.SetClip(ret2[0],ret2[1],ret2[2],wordH);
			string word=LT("お金を手にいれました!!");
			
			kairo.unity.ui.TextLayout.Draw (g, word, ret2[0], ret2[1],ret2[2],ret2[3],
				main.AppData.COLOR_BLACK, 4, 34);
			g.ClearClip();
			if (frame_>=80) {
				apdat_.resCom_.seb[8].Draw(g, ret2[0]+ret2[2]-8,ret2[1]+ret2[3]-5, apdat_.resCom_.img,-1);
			}
			g.ClearClip();
			surface.GameView.AddTouch(2, kairo.unity.surface.TouchOption.Create(2));
			return;
		}
		
		// Visitor-milestone window. Its timing starts at frame 10 instead of 30, its figures are
		// driven by update_ as well as frame_, and page_ 1 restarts the text unroll from frame2_
		// with a second message.
		if (type_==TYPE_TUUSAN_RAIJYOUSYASUU) {
			string title = LT("イベント");
			int[] ret1 = DrawWindow (g, WINDOW_WIDTH, WINDOW_HEIGHT, title, 
			                         16, 5, 5, 0);
			
			int eventId=eventIds_[0];
			int wd=resEvents_[eventId].seb[0].GetBoundingRect()[2];
			int ht=resEvents_[eventId].seb[0].GetBoundingRect()[3];
			int[] imgRect=new int[]{ 
				ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-wd)/2, 
				ret1[WNDRET_TOP]+22, 
				wd, ht
			};
			g.ClipRect(imgRect[0],imgRect[1],imgRect[2],imgRect[3],true);
			resEvents_[eventId].seb[0].DrawFrame(g, imgRect[0],imgRect[1], resEvents_[eventId].img, 0,-1);
			g.PopClip();
			
			int w2=wd;
			int h2=65;
			int ey=imgRect[1]+ imgRect[3]+2;
			int[] ret2=apdat_.DrawBox2UVWH(g, imgRect[0],ey, w2,h2,0 );
			g.SetColor(main.AppData.COLOR_BLACK);
			
			int startFrame=10;
			// From frame 10 a centred banner grows from 1 pixel to the picture width minus 2 over
			// 20 frames. The fill is drawn with render mode 1 at 128/127, and mode 0 is restored
			// before the text.
			if (frame_>=startFrame) {
				int t=frame_-startFrame;
				g.SetRenderMode(1, 128, 127);
				int bannerW=kairo.unity.graph.Graph.Easing(1, imgRect[2]-2, 20, t, 80);
				g.SetColor(main.AppData.COLOR_WHITE);
				g.FillRect(imgRect[0]+(imgRect[2]-bannerW)/2,imgRect[1]+1 , bannerW,15);
				g.SetRenderMode(0, 255, 0);
				g.SetColor(main.AppData.COLOR_BLACK);
				// The banner text is laid out across the full picture width but clipped to the
				// current banner width, so it is uncovered from the centre outwards. <0> is
				// value1_.
				string word3=LT("祝!!<0>人目");
				word3=kairo.unity.util.StringUtil.Replace(word3, ""+value1_);
				g.ClipRect(imgRect[0]+(imgRect[2]-bannerW)/2,imgRect[1]+1 , bannerW,15,true);
				kairo.unity.ui.TextLayout.Draw (g, word3, imgRect[0]+1, imgRect[1]+1, imgRect[2]-2,15,main.AppData.COLOR_BLACK, 0, 34);
				g.PopClip();
			}
			
			// Shared motion for the ary1_ figures: motion 18 while update_ is 0–19, then one pass
			// of motion 82, then motion 18 again. Example: if seb[82] has 12 frames, update_ 20–31
			// play it and motion 18 resumes at 32.
			int motion=18;
			int frm=0;
			int dir=0;
			if (update_<20) {
				frm=update_%apdat_.resBody_.seb[motion].GetMaxFrame();
			}else if (update_-20<apdat_.resBody_.seb[82].GetMaxFrame()) {
				motion=82;
				frm=(update_-20)%apdat_.resBody_.seb[motion].GetMaxFrame();
			}else{
				frm=update_%apdat_.resBody_.seb[motion].GetMaxFrame();
			}
			// At most three figures from ary1_ are drawn, 20 pixels apart, starting 60 pixels left
			// of the picture's right edge. The first gets a balloon while update_ is below 40.
			// Each element is cast to game.Human, so in this window kind ary1_ must hold only
			// humans.
			for (int i=0; i<ary1_.Size() && i<3; i++) {
				game.Human hm=(game.Human)ary1_.ElementAt(i);
				int cx=imgRect[0]+imgRect[2]-60+i*20;
				int cy=imgRect[1]+100-8;
				hm.Draw(g, cx, cy, motion, frm, dir, null);
				if (i==0 && update_<40) {
					apdat_.DrawFukidashi(g, cx, cy-25, 6);
				}
			}
			// 他キャラ
			for (int i=0; i<3; i++) {
				// Three characters at fixed indices 300–302 of characters_ mirror the row on the
				// left, stepping 20 pixels leftward, each cycling motion 17 by update_.
				data.Character ch=apdat_.characters_[300+i];
				int cx=imgRect[0]+60-i*20;
				int cy=imgRect[1]+100-8;
				int animalFrm=update_%apdat_.resBodyAnimal_.seb[17].GetMaxFrame();
				ch.Draw(g, cx, cy, 17, animalFrm);
			}

			// human_.x_ is measured in a 240-wide space and shifted by (VIEW_W-240)/2 to centre
			// it; with VIEW_W 320 the shift is 40. The same shift is applied to the balloon and to
			// seb[60].
			float chaY=imgRect[1]+100;
			float chaX=human_.x_;
			int type=1;
			// Pose choice: while human_ still has script steps it plays motion 1 at its own
			// frame_. Once the script is empty it plays motion 49 after frame 10, and holds frame
			// 0 of motion 1 before that.
			int humanFrm=human_.frame_%apdat_.resBody_.seb[type].GetMaxFrame();
			if (human_.script_.Size()==0 && frame_>startFrame) {
				type=49;
				humanFrm=frame_%apdat_.resBody_.seb[type].GetMaxFrame();
			}else if (human_.script_.Size()==0) {
				humanFrm=0;
			}
			g.ClipRect(imgRect[0]+1,imgRect[1]+1,imgRect[2]-2,imgRect[3]-2,true);
			human_.DrawHuman(g, human_.x_+(VIEW_W-240)/2, chaY, type, humanFrm);
			g.PopClip();
			// 吹き出し
			if (frame_>=startFrame){
				apdat_.DrawFukidashi(g, chaX+(VIEW_W-240)/2, chaY-25 +frame_/10%2, 14);
			}
			if (frame_>=startFrame
			    && frame_<startFrame+apdat_.resCom_.seb[60].GetMaxFrame()) {
				int f=frame_-startFrame;
				apdat_.resCom_.seb[60].DrawFrame(g, chaX+(VIEW_W-240)/2, chaY-18, apdat_.resCom_.img,f,-1);
			}
			
			// Unroll time: frames since frame 10 on page 0, and frame2_ on page 1, so turning the
			// page restarts the unroll from an empty box.
			int wordT=frame_-startFrame;
			if (page_==1) {
				wordT=frame2_;
			}
			if (wordT<0) {
				wordT=0;
			}
			int wordH=kairo.unity.graph.Graph.Easing(0, ret2[3], 40, wordT, 0);
			g.SetClip(ret2[0],ret2[1],ret2[2],wordH);
			string word9=null;
			// On page 0, value1_ 1 shows the first-visitor message with save_.strs[0], and any
			// other value shows the running total. On page 1 the level-up message is shown with
			// value1_ in <0>.
			if (page_==0) {
				if (value1_==1) {
					word9=LT("<co=25,85,255><0></co>に\n初めてお客さんが\n来場しました!!");
					word9=kairo.unity.util.StringUtil.Replace(word9, ""+apdat_.save_.strs[0]);
				}else{
					word9=LT("通算来場者数が\n<0>人を突破しました!!");
					word9=kairo.unity.util.StringUtil.Replace(word9, ""+value1_);
				}
			}else if (page_==1) {
				word9=LT("<0>人目になった\n<1>\n記念にレベルアップ!!");
				word9=kairo.unity.util.StringUtil.Replace (word9,""+(value1_));
			}
			
			kairo.unity.ui.TextLayout.Draw (g, word9, ret2[0], ret2[1],ret2[2],ret2[3],
				main.AppData.COLOR_BLACK, 4, 34);
			g.ClearClip();
			// The marker appears at frame 30, while the 40-frame unroll that started at frame 10
			// is still running until frame 50.
			if (frame_>=startFrame+20) {
				apdat_.resCom_.seb[8].Draw(g, ret2[0]+ret2[2]-8,ret2[1]+ret2[3]-5, apdat_.resCom_.img,-1);
			}
			g.ClearClip();
			surface.GameView.AddTouch(2, kairo.unity.surface.TouchOption.Create(2));
			return;
		}
		
		// Satisfaction-level window: the level of chara_'s category counts up at the reveal, while
		// the category's characters from ary2_ stand in a 100×80 panel. Those with state_ 1 switch
		// to motion 49; the rest are tinted.
		if (type_==TYPE_MANZOKU_LEVEL_UP) {
			string title = LT("満足Lvアップ!!");
			int[] ret1 = DrawWindow (g, WINDOW_WIDTH, WINDOW_HEIGHT, title, 16, 5, 5, 0);
			
			int eventId=eventIds_[0];
			int wd=resEvents_[eventId].seb[0].GetBoundingRect()[2];
			int ht=resEvents_[eventId].seb[0].GetBoundingRect()[3];
			int[] imgRect=new int[]{ 
				ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-wd)/2, 
				ret1[WNDRET_TOP]+22, 
				wd, ht
			};
			g.ClipRect(imgRect[0],imgRect[1],imgRect[2],imgRect[3],true);
			resEvents_[eventId].seb[0].DrawFrame(g, imgRect[0],imgRect[1], resEvents_[eventId].img, 0,-1);
			g.PopClip();
			
			int w2=wd;
			int h2=65;
			int ey=imgRect[1]+ imgRect[3]+2;
			int[] ret2=apdat_.DrawBox2UVWH(g, imgRect[0],ey, w2,h2,0 );
			g.SetColor(main.AppData.COLOR_BLACK);
			
			int ef=30;
			
			int[] ret3=DrawChipModelPanel(g, ret1[WNDRET_BOX_LEFT] + (ret1[WNDRET_BOX_WIDTH]-100)/2,
			                              ret1[WNDRET_BOX_TOP]+25, 100,80,-1, 0, false, true, false, false);
			g.ClipRect(ret3[0]+3,ret3[1]+3,ret3[2]-6,ret3[3]-6,true);
			// ary2_ is laid out six per row. Column i%6 steps 12 pixels; row i/6 steps 11 pixels
			// upward from 66 below the panel top; odd rows shift 7 pixels right. Example: i=7 is
			// row 1, column 1, drawn at x+36, y+55 when rows is 4 or fewer. More than four full
			// rows push every figure down by one step.
			int rows=ary2_.Size()/6;
			int stepX=12;
			int stepY=11;
			// Figures are drawn from the last index to the first, so rows further up are painted
			// first and index 0 ends up in front.
			for (int i=ary2_.Size()-1; i>=0; i--) {
				int y=ret3[1]+66+(rows>4?stepY:0)
					-i/6*stepY;
				int x=ret3[0]+17+i%6*stepX
					+i/6%2*7;
				// With fewer than six figures, the row starts at width/(count+1) instead of 17.
				// Example: three figures in a 100-wide panel start at x+25.
				if (ary2_.Size()<6) {
					x=ret3[0]+ret3[2]/(ary2_.Size()+1)
						+i%6*stepX
						+i/6%2*7;
				}
				data.Character cha=(data.Character)ary2_.ElementAt(i);
				int motion=9;
				int frm=0;
				int dir=-1;
				// Characters with state_ 1 switch to motion 49 from frame 34, facing 0. The rest
				// stay on frame 0 of motion 9 and are drawn under PushBlendMode, which is popped
				// right after each one so the tint does not carry over to the next character.
				if (cha.state_==1 && frame_>=ef+4) {
					motion=49;
					frm=frame_-(ef+4);
					dir=0;
				}
				// frm is wrapped only after the motion is chosen, so the wrap uses the length of
				// the motion that is actually drawn.
				frm%=apdat_.resBody_.seb[motion].GetMaxFrame();
				if (cha.state_!=1) {
					g.PushBlendMode(1, 130, 148, 154, 255);
				}
				cha.Draw(g, x, y, motion, frm, dir);
				if (cha.state_!=1) {
					g.PopBlendMode();
				}
			}
			g.PopClip();
			
			data.CharaCategoryData kui=chara_.GetCharaCategory();
			// Until frame 34 the shown level is one lower than kui.level_. Frames 30–33 also
			// offset the digits by one pixel, and at frame 34 the current level appears.
			int level=kui.level_;
			
			int jump=0;
			if (frame_<ef+4) {
				level--;
			}
			if (frame_>=ef && frame_<ef+4) {
				jump=1;
			}
			int xx=ret3[0]+ret3[2]/2;
			int yy=ret3[1];
			apdat_.resCom_.seb[190].DrawFrame(g, xx-26, yy-15+1, apdat_.resCom_.img,0,-1);
			apdat_.resCom_.seb[131].DrawFrame(g, 
				xx-26+23, 
				yy-15+4, apdat_.resCom_.img,0,-1);
			// When isSC is true the digits move 2 pixels further right.
			apdat_.DrawNumImage(g, 7, "", level,""
			                    ,xx-26+23+13+(apdat_.isSC()?2:0)
			                    ,yy-15+3+jump
			                    ,0, 1);
			if (frame_>=ef && frame_<ef+apdat_.resCom_.seb[60].GetMaxFrame()) {
				int f=frame_-ef;
				apdat_.resCom_.seb[60].DrawFrame(g, xx, yy-7, apdat_.resCom_.img,f,-1);
			}
			
			// Left to right the four side sprites are t4, t5, t3, t2: seb 106, 104, 96 and 107
			// before frame 30, and 140, 137, 58 and 139 from it. In both cases the frame index is
			// wrapped by the length of t2.
			int t2=107;
			int t3=96;
			int t4=106;
			int t5=104;
			if (frame_>=ef) {
				t2=139;
				t3=58;
				t4=140;
				t5=137;
			}
			int starY=imgRect[1]+100;
			int fLR=(frame_-ef)%apdat_.resCom_.seb[t2].GetMaxFrame();
			if (fLR<0) {
				fLR=0;
			}
			apdat_.DrawSebScale2(g, imgRect[0]+24, starY, apdat_.resCom_.seb[t4], fLR, 100, null, null, null);
			apdat_.DrawSebScale2(g, imgRect[0]+24+20, starY, apdat_.resCom_.seb[t5], fLR, 100, null, null, null);
			apdat_.DrawSebScale2(g, imgRect[0]+imgRect[2]-24-20, starY, apdat_.resCom_.seb[t3], fLR, 100, null, null, null);
			apdat_.DrawSebScale2(g, imgRect[0]+imgRect[2]-24, starY, apdat_.resCom_.seb[t2], fLR, 100, null, null, null);
			
			int magicS=frame_-ef;
			if (magicS<0) {
				magicS=0;
			}
			int wordH=kairo.unity.graph.Graph.Easing(0, ret2[3], 40, magicS, 0);
			g.SetClip(ret2[0],ret2[1],ret2[2],wordH);
			// The gender icon and the category line are centred as one block using the width of
			// the text without its colour tag, so the markup does not widen the measurement.
			// word11 is then drawn 16 pixels after the icon. The closing line is centred
			// separately, 36 pixels below the box top.
			string word11=LT("<co=25,85,255><0></co>のお客さんたち");
			word11=kairo.unity.util.StringUtil.Replace(word11, ""+kui.name_);
			string kuiName=kairo.unity.util.StringUtil.Replace(LT("<0>のお客さんたち"), ""+kui.name_);
			int kuiNameSc=g.StringWidth(kuiName);
			apdat_.resCom_.seb[199].DrawFrame(g, ret2[0]+ (ret2[2]-kuiNameSc-16)/2, ret2[1]+16, apdat_.resCom_.img, kui.gender_, -1);
			kairo.unity.ui.TextLayout.Draw (g, word11, ret2[0]+ (ret2[2]-kuiNameSc-16)/2+16, ret2[1]+16+2, 
			                                 main.AppData.COLOR_BLACK, 1);
			
			string word9=LT("の満足Lvがアップしました!!");
			g.SetColor(main.AppData.COLOR_BLACK);
			g.DrawString(word9, ret2[0]+ret2[2]/2,ret2[1]+36, 2);
			
			g.ClearClip();
			if (frame_>=80) {
				apdat_.resCom_.seb[8].Draw(g, ret2[0]+ret2[2]-8,ret2[1]+ret2[3]-5, apdat_.resCom_.img,-1);
			}
			g.ClearClip();
			surface.GameView.AddTouch(2, kairo.unity.surface.TouchOption.Create(2));
			return;
		} 
		// Parameter picker: one 216×34 row for each CUSTOMER_PARAM_NAME entry, 35 pixels apart.
		// Each row shows the name, the explanation, and the seb[124] frame equal to chara_'s
		// category value for that parameter. Each row registers touch id 1<<17 | i, carrying the
		// row index in the low bits; no id 2 touch is registered here.
		if (type_==58) {
			string title = LT("ﾊﾟﾜｰｱｯﾌﾟしたい項目を選択して下さい");
			int[] ret1 = DrawWindow (g, WINDOW_WIDTH, WINDOW_HEIGHT, title, 16, 5, 5, 0);
			
			int w=216;
			int h=34;
			int y_margin=h+1;
			data.CharaCategoryData data2=chara_.GetCharaCategory();
			for (int i=0; i<data.CharaCategoryData.CUSTOMER_PARAM_NAME.Length; i++) {
				int x=ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-w)/2;
				int y=ret1[WNDRET_TOP]+27+i*y_margin;
				int[] ret2=main.AppData.FillRect3(g, x, y, w, h, 
				                                  kairo.unity.ui.Graphics.GetColorOfRGB(198,115,6),
				                                  kairo.unity.ui.Graphics.GetColorOfRGB(130,86,43),
				                                  kairo.unity.ui.Graphics.GetColorOfRGB(236,193,115));
				// The darker strip starting 18 pixels down sits behind the explanation line, which
				// is drawn at +20.
				g.SetColor(207,136,47);
				g.FillRect(ret2[0]+2, ret2[1]+18, ret2[2]-4, 14);
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(data.CharaCategoryData.CUSTOMER_PARAM_NAME[i], ret2[0]+6, ret2[1]+4);
				g.DrawString(data.CharaCategoryData.CUSTOMER_PARAM_EXPLAIN[i], ret2[0]+6, ret2[1]+20);
				int val=data2.GetCustomerParam(i);
				apdat_.resCom_.seb[124].DrawFrame(g, ret2[0]+115,ret2[1]+3, apdat_.resCom_.img,val,-1);

				surface.GameView.AddTouch(g,32, ret2[0],ret2[1],ret2[2],ret2[3], 1<<17 | (i), kairo.unity.surface.TouchOption.Create(16).Margin(0,0,0,0));
			}
			return;
		}
		
		// Full-width level-up banner for hatakedata_: the picture area opens horizontally, the new
		// level flashes in, then five stats and the stock limit show their gains one after
		// another.
		if (type_==TYPE_HATAKE_LEVEL_UP) {
			int eventId=eventIds_[0];
			
			int imgH=210;
			// brdY centres a 210-pixel block in the game height that remains after the origin
			// offset. Example: height 480 with origin 40 gives (480-40-210)/2 = 115.
			int brdY=(view_.GetGameHeight()-g.GetOriginY()-imgH)/2;
			// imgW grows from 2 to VIEW_W over 10 frames. The centred clip opened here stays
			// pushed until the PopClip at the end of the branch, so everything in the banner is
			// revealed by the opening.
			int imgW=kairo.unity.graph.Graph.Easing(2, VIEW_W, 10, frame_, 80);
			g.ClipRect((VIEW_W-imgW)/2, 0, imgW, VIEW_H, true);
			int animationFrame2=GetAnimationFrame(frame_, 10 ,1);
			// Frames 10–59 of event seb[2] loop, indexed by GetAnimationFrame.
			int animFrm=10+animationFrame2%50;
			resEvents_[eventId].seb[2].DrawFrame(g, (VIEW_W-154)/2, brdY+30,
			                                     resEvents_[eventId].img, animFrm, -1);
			
			g.SetColor(3, 79, 255);
			g.FillRect(0, brdY+30, VIEW_W, 2);
			main.AppData.DrawGradation(g, 0, brdY+30+2, VIEW_W, 64, 
			                     kairo.unity.ui.Graphics.GetColorOfRGB(3, 120, 255),
			                     kairo.unity.ui.Graphics.GetColorOfRGB(153, 207, 251)
			                     );
			g.SetColor(3, 79, 255);
			g.FillRect(0, brdY+30+2+64, VIEW_W, 2);
			
			// The farm is drawn in its own clip over the 64-pixel gradation band. This inner clip
			// is popped straight away, leaving the outer opening clip active.
			g.ClipRect((VIEW_W-imgW)/2, brdY+30+2, imgW, 64, true);
			hatakedata_.Draw(g, VIEW_W/2-24, brdY+30+2+64-23-2);
			g.PopClip();
			
			// showFlash2 lifts the level digits by one pixel while showFlash is 1–4.
			int showFlash=GetAnimationFrame(frame_, 10, 2);
			int showFlash2=0;
			if (showFlash>0 && showFlash<5) {
				showFlash2=-1;
			}
			// The x returned by DrawNumImage anchors frame 2 of seb[131], pulled back 1 pixel, or
			// 2 when isSC is true.
			int wd=apdat_.DrawNumImage(g, 7, "", hatakedata_.level_, "",
			              VIEW_W/2, brdY+30+4+showFlash2, 0, 1);
			int offw=1;
			if (apdat_.isSC()) {
				offw++;
			}
			apdat_.resCom_.seb[131].DrawFrame(g,wd-offw
			                            , brdY+30+5, apdat_.resCom_.img, 2, -1);
			if (showFlash>0 && showFlash<apdat_.resCom_.seb[60].GetMaxFrame()) {
				apdat_.resCom_.seb[60].DrawFrame(g, VIEW_W/2, brdY+30+12, apdat_.resCom_.img,showFlash,-1);
			}
			
			int[] ret3=apdat_.DrawBox2UVWH(g, (VIEW_W-238)/2
			                               , brdY+30+2+64+2+2, 238, 106, 0);
			
			g.SetColor(main.AppData.COLOR_BLACK);
			// Each stat block compares GetParam at level_-1 with GetParam at level_. The new value
			// replaces the old one once frm3 exceeds 10 × showFlash3, and every stat whose value
			// changed raises showFlash3. Each later change is therefore held back another 10
			// frames: the first shows once frm3 passes 0, the second once it passes 10, and so on.
			int param;
			int param2;
			int diff=0;
			int frm3=GetAnimationFrame(frame_, 10 ,3);
			int showFlash3=0;
			int frmLLL=0;

			apdat_.resCom_.seb[166].DrawFrame(g, ret3[0]+5+ 13
			                                                 , ret3[1]+8, apdat_.resCom_.img,0,-1);
			g.DrawString(data.HatakeData.PARAM_NAME[0]
			                              , ret3[0]+5+ 13+17,ret3[1]+8+2);
			param=hatakedata_.GetParam(0, hatakedata_.level_-1);
			param2=hatakedata_.GetParam(0, hatakedata_.level_-1);
			// Only a stat with a positive diff gets a +diff figure. frmLLL offsets that figure
			// vertically by QuadraticFunction of the frames since this stat's turn, capped at 4.
			if (frm3-10*showFlash3>0) {
				param=hatakedata_.GetParam(0, hatakedata_.level_);
				if (param!=hatakedata_.GetParam(0, hatakedata_.level_-1)) {
					showFlash3++;
				}
			}
			diff=param-param2;
			frmLLL=0;
			if (diff>0) {
				frmLLL=(int)main.AppData.QuadraticFunction(1, main.AppData.ClampMax(
					frm3-10*(showFlash3-1), 4)
					, 2, -4);
			}
			if (diff>0) {
				apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, diff, "",
				             ret3[0]+5+87-12, 
				             ret3[1]+8+4+frmLLL, 0, 2);
			}
			
			// Stats sit on a grid with columns at +5 and +122 and rows at +8 and +28. Stat 4 and
			// the stock-limit line use a single column at +37, with rows at +48 and +66.
			apdat_.resCom_.seb[166].DrawFrame(g, ret3[0]+122+13
			                                                , ret3[1]+8, apdat_.resCom_.img,1,-1);
			g.DrawString(data.HatakeData.PARAM_NAME[1]
			                              , ret3[0]+122+13+17,ret3[1]+8+2);
			param=hatakedata_.GetParam(1, hatakedata_.level_-1);
			param2=hatakedata_.GetParam(1, hatakedata_.level_-1);
			if (frm3-10*showFlash3>0) {
				param=hatakedata_.GetParam(1, hatakedata_.level_);
				if (param!=hatakedata_.GetParam(1, hatakedata_.level_-1)) {
					showFlash3++;
				}
			}
			diff=param-param2;
			frmLLL=0;
			if (diff>0) {
				frmLLL=(int)main.AppData.QuadraticFunction(1, main.AppData.ClampMax(
					frm3-10*(showFlash3-1), 4)
					, 2, -4);
			}
			if (diff>0) {
				apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, diff, "",
				             ret3[0]+122+87-12, 
				             ret3[1]+8+4+frmLLL, 0, 2);
			}
			
			apdat_.resCom_.seb[166].DrawFrame(g, ret3[0]+5+13
			                                                , ret3[1]+20+8, apdat_.resCom_.img,2,-1);
			g.DrawString(data.HatakeData.PARAM_NAME[2]
			                              , ret3[0]+5+13+17,ret3[1]+20+8+2);
			param=hatakedata_.GetParam(2, hatakedata_.level_-1);
			param2=hatakedata_.GetParam(2, hatakedata_.level_-1);
			if (frm3-10*showFlash3>0) {
				param=hatakedata_.GetParam(2, hatakedata_.level_);
				if (param!=hatakedata_.GetParam(2, hatakedata_.level_-1)) {
					showFlash3++;
				}
			}
			diff=param-param2;
			frmLLL=0;
			if (diff>0) {
				frmLLL=(int)main.AppData.QuadraticFunction(1, main.AppData.ClampMax(
					frm3-10*(showFlash3-1), 4)
					, 2, -4);
			}
			if (diff>0) {
				apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, diff, "",
				             ret3[0]+5+87-12, 
				             ret3[1]+20+8+4+frmLLL, 0, 2);
			}
			
			apdat_.resCom_.seb[166].DrawFrame(g, ret3[0]+122+13
			                                                , ret3[1]+20+8, apdat_.resCom_.img,3,-1);
			g.DrawString(data.HatakeData.PARAM_NAME[3]
			                              , ret3[0]+122+13+17,ret3[1]+20+8+2);
			param=hatakedata_.GetParam(3, hatakedata_.level_-1);
			param2=hatakedata_.GetParam(3, hatakedata_.level_-1);
			if (frm3-10*showFlash3>0) {
				param=hatakedata_.GetParam(3, hatakedata_.level_);
				if (param!=hatakedata_.GetParam(3, hatakedata_.level_-1)) {
					showFlash3++;
				}
			}
			diff=param-param2;
			frmLLL=0;
			if (diff>0) {
				frmLLL=(int)main.AppData.QuadraticFunction(1, main.AppData.ClampMax(
					frm3-10*(showFlash3-1), 4)
					, 2, -4);
			}
			if (diff>0) {
				apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, diff, "",
				             ret3[0]+122+87-12, 
				             ret3[1]+20+8+4+frmLLL, 0, 2);
			}
			
			// Stat 4's gain is drawn with DrawNumMoneyImage, unlike the other four.
			apdat_.resCom_.seb[166].DrawFrame(g, ret3[0]+37
			                                                , ret3[1]+40+8, apdat_.resCom_.img,4,-1);
			g.SetColor(main.AppData.COLOR_BLACK);
			g.DrawString(data.HatakeData.PARAM_NAME[4]
			                              , ret3[0]+37+17,ret3[1]+40+8+2);
			param=hatakedata_.GetParam(4, hatakedata_.level_-1);
			param2=hatakedata_.GetParam(4, hatakedata_.level_-1);
			if (frm3-10*showFlash3>0) {
				param=hatakedata_.GetParam(4, hatakedata_.level_);
				if (param!=hatakedata_.GetParam(4, hatakedata_.level_-1)) {
					showFlash3++;
				}
			}
			diff=param-param2;
			frmLLL=0;
			if (diff>0) {
				frmLLL=(int)main.AppData.QuadraticFunction(1, main.AppData.ClampMax(
					frm3-10*(showFlash3-1), 4)
					, 2, -4);
			}
			if (diff>0) {
				apdat_.DrawNumMoneyImage(g, 21, main.AppData.NUM_PLUS, diff, "",
				                  ret3[0]+37+150-30, 
				                  ret3[1]+40+8+4+frmLLL, 0, 2);
			}
			
			// The stock-limit row compares GetZaikoLimit for hatakedata_.type_ with the same value
			// minus 5, so once revealed it shows +5 with NUM_KO. Its figure gets no frmLLL offset.
			apdat_.resCom_.seb[177].DrawFrame(g, ret3[0]+37-4
			                                                , ret3[1]+60+6,apdat_.resCom_.img,hatakedata_.category_,-1);
			g.SetColor(main.AppData.COLOR_BLACK);
			g.DrawString(LT("最大数")
			             , ret3[0]+37+17,ret3[1]+60+8+2);
			param=apdat_.GetZaikoLimit(hatakedata_.type_)-5;
			param2=apdat_.GetZaikoLimit(hatakedata_.type_)-5;
			if (frm3-10*showFlash3>0) {
				param=apdat_.GetZaikoLimit(hatakedata_.type_);
				if (param!=apdat_.GetZaikoLimit(hatakedata_.type_)-1) {
					showFlash3++;
				}
			}
			diff=param-param2;
			frmLLL=0;
			if (diff>0) {
				frmLLL=(int)main.AppData.QuadraticFunction(1, main.AppData.ClampMax(
					frm3-10*(showFlash3-1), 4)
					, 2, -4);
			}
			if (diff>0) {
				apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, diff, main.AppData.NUM_KO,
				             ret3[0]+37+150-30, 
				             ret3[1]+60+8+4, 0, 2);
			}
			
			string word3=LT("<co=3,79,255><0></co>のレベルが上がりました!!");
			word3=kairo.unity.util.StringUtil.Replace(word3, ""+hatakedata_.name_);
			kairo.unity.ui.TextLayout.Draw (g, word3, ret3[0]+1, ret3[1]+80+8+2, ret3[2]-2,12,main.AppData.COLOR_BLACK, 0, 66);
			
			if (frame_>=100) {
				apdat_.resCom_.seb[8].Draw(g, ret3[0]+ret3[2]-8, ret3[1]+ret3[3]-5, apdat_.resCom_.img,-1);
			}
			
			// Pops the opening clip pushed at the start of the branch.
			g.PopClip();

			surface.GameView.AddTouch(2,kairo.unity.surface.TouchOption.Create(2));
			return;
		}
		
		// Job rank-up for human_. The rank sprite switches to jobRank_+1 at frame 20
		// (lebelUpCoreTime), the figure changes motion, and the message is wiped in below. page_ 1
		// slides the message up and lists three +3 gains.
		if (type_==TYPE_JOB_RANKUP) {
			int eventId=eventIds_[0];

			int imgW2=240;
			int imgH=131;
			// Uses the same centring as the farm banner, for a block 131 pixels high. The event
			// picture is drawn at the rectangle's bottom-left corner, inside a 1-pixel border.
			int brdY=(view_.GetGameHeight()-g.GetOriginY()-imgH)/2;
			int[] imgRect=main.AppData.FillRect(g, (VIEW_W-imgW2)/2, brdY
				,imgW2,imgH, kairo.unity.ui.Graphics.GetColorOfRGB(85, 80, 154));
			g.ClipRect(imgRect[0]+1,imgRect[1]+1,imgRect[2]-2,imgRect[3]-2, true);
			resEvents_[eventId].seb[0].DrawFrame(g, imgRect[0]+1,imgRect[1]+imgRect[3]-1, resEvents_[eventId].img, 0,-1);
			g.PopClip();

			int lebelUpCoreTime=20;
			// The seb[1] icon is scaled from 0 to 64 over frames 10–20 and kept vertically centred
			// in the top 64 pixels; at size 32 it is offset by 16.
			int iconSize=kairo.unity.graph.Graph.Easing(0, 64, 10, (frame_-10), 80);
			apdat_.DrawSebScale(g, imgRect[0]+imgRect[2]/2, imgRect[1]+(64-iconSize)/2, 
			                    resEvents_[eventId].seb[1], 0,-1, iconSize);

			int[] ret3=main.AppData.DrawGradationBox(g, imgRect[0]+(imgRect[2]-100)/2,
			                                         imgRect[1]+25,
			                                         100,32,
			                                         kairo.unity.ui.Graphics.GetColorOfRGB(3, 79, 255),
			                                         kairo.unity.ui.Graphics.GetColorOfRGB(3, 120, 255),
			                                         kairo.unity.ui.Graphics.GetColorOfRGB(150, 205, 251), 0);
			
			main.AppData.DrawStringShadow(g, human_.GetJobData().name_, ret3[0]+ret3[2]/2, ret3[1]+3, 
			                              main.AppData.COLOR_WHITE,main.AppData.COLOR_BLACK,2);
			// The rank frame is 8 + job, and job is raised by one from frame 20. Frames 20–23
			// offset the rank sprite by -1 pixel.
			int job=human_.jobRank_;
			int offs00=0;
			if (frame_>=lebelUpCoreTime) {
				job=human_.jobRank_+1;
			}
			if (frame_>=lebelUpCoreTime && frame_<lebelUpCoreTime+4) {
				offs00=-1;
			}
			apdat_.resCom_.seb[30].DrawFrame(g, ret3[0]+ret3[2]/2, ret3[1]+ 17+offs00,
			                                        apdat_.resCom_.img, 8+job, -1);
			
			// Before frame 20 human_ uses motion 9 with direction -1; from frame 20 it uses motion
			// 49 with direction 0.
			int typeH=9;
			int muki=-1;
			int frmH=0;
			int cursorX=imgRect[0]+imgRect[2]/2;
			int cursorY=imgRect[1]+105;
			if (frame_>=lebelUpCoreTime) {
				typeH=49;
				muki=0;
			}
			frmH=frame_%apdat_.resBody_.seb[typeH].GetMaxFrame();
			human_.Draw(g, cursorX, cursorY, typeH, frmH, muki, null);
			apdat_.DrawFukidashi(g, cursorX, cursorY-25, 14);
			if (frame_>=lebelUpCoreTime
			    && frame_<lebelUpCoreTime+apdat_.resCom_.seb[60].GetMaxFrame()) {
				int f=frame_-(lebelUpCoreTime);
				apdat_.resCom_.seb[60].DrawFrame(g, ret3[0]+ret3[2]/2, ret3[1]+ret3[3]/2, apdat_.resCom_.img,f,-1);
			}
			
			// The side sprites switch at frame 20: left seb[104] becomes seb[137], and right
			// seb[96] becomes seb[58]. Both use a frame index wrapped by the right sprite's length
			// and held at 0 before frame 20.
			int starSeb=96;
			int starW=104;
			if (frame_>=lebelUpCoreTime) {
				starSeb=58;
				starW=137;
			}
			int starY=imgRect[1]+107;
			int fLR=(frame_-lebelUpCoreTime)%apdat_.resCom_.seb[starSeb].GetMaxFrame();
			if (fLR<0) {
				fLR=0;
			}
			apdat_.DrawSebScale2(g, imgRect[0]+24, starY, apdat_.resCom_.seb[starW], fLR, 100, null, null, null);
			apdat_.DrawSebScale2(g, imgRect[0]+imgRect[2]-24, starY, apdat_.resCom_.seb[starSeb], fLR, 100, null, null, null);

			// The 19-pixel message strip is filled with render mode 1 at 128/127, and mode 0 is
			// restored before the text is drawn. bk2 is the strip's rectangle.
			g.SetRenderMode(1, 128, 127);
			int[] bk2=main.AppData.FillRect(g,
			                                imgRect[0]+1,
			                                imgRect[1]+imgRect[3]-20, imgRect[2]-2, 19,
			                                main.AppData.COLOR_WHITE);
			g.SetRenderMode(0, 255, 0);
			string word3=LT("<co=3,79,255><0></co>の職業ランクUP!!");
			word3=kairo.unity.util.StringUtil.Replace(word3, "" + human_.GetName());
			// goalX widens the clip from 0 to the strip width over the 40 frames after frame 20,
			// revealing the text from left to right. goalY moves the text up by as much as the
			// strip height as frame2_ advances over 20 frames, and it is forced to 0 while frame2_
			// is 0.
			int goalX=kairo.unity.graph.Graph.Easing(0, bk2[2],40,
			                                         frame_-lebelUpCoreTime,0);
			// ツイーン
			int goalY=-kairo.unity.graph.Graph.Easing(0, bk2[3],20,
			                                          frame2_,0);
			if (frame2_==0) {
				goalY=0;
			}
			g.ClipRect(bk2[0],bk2[1],goalX,bk2[3],true);
			kairo.unity.ui.TextLayout.Draw (g, word3, bk2[0], bk2[1]+goalY, bk2[2],bk2[3],main.AppData.COLOR_BLACK, 0, 34);
			
			// The clip pushed for the strip is popped exactly once: inside this page 1 block
			// before seb[102] is drawn, or by the test below on other pages. The three gain rows
			// are 78 pixels apart, centred, each showing +3, and they shift with goalY so they
			// follow the message upward.
			if (page_==1) {
				int w3=78;
				int y3=bk2[1]+bk2[3]+2+goalY;
				for (int i=0; i<3; i++) {
					int x3=(VIEW_W-w3*3)/2
						+i *w3;
					apdat_.resCom_.seb[164].DrawFrame(g, x3,y3, apdat_.resCom_.img, i, -1);
					g.DrawString(LF("9,,+2"), data.Character.PARAM_NAME[i], x3+17, y3+2);
					int addX=0;
					// English text gets 4 extra pixels before the third figure.
					if (kairo.unity.util.Language.English() && i==2) {
						addX+=4;
					}
					apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, 3, "", x3+48+addX, y3+2+1, 0, 1);
				}
				g.PopClip();
				apdat_.resCom_.seb[102].DrawFrame(g, bk2[0]+1, y3-11, apdat_.resCom_.img, 0, -1);
			}
			
			if (page_!=1) {
				g.PopClip();
			}
			if (frame_>=lebelUpCoreTime+40) {
				apdat_.resCom_.seb[8].Draw(g, bk2[0]+bk2[2]-4, bk2[1]+bk2[3]-5, apdat_.resCom_.img,-1);
			}
			
			surface.GameView.AddTouch(2,kairo.unity.surface.TouchOption.Create(2));
			return;
		}
		
		// Three-page summary window; DrawWindow receives page_ and 3. Page 0 shows the monthly
		// sales chart and a month/year table, page 1 shows totals for grown things and facilities,
		// and page 2 shows a per-type breakdown. No touch is registered in this branch.
		if (type_==51) {
			string title = LT("全体情報");
			int[] ret1 = DrawWindow (g, WINDOW_WIDTH, WINDOW_HEIGHT, title, 0, 0,0,0,
			                         page_,3);
			
			int eventId=eventIds_[0];
			
			g.SetColor(main.AppData.COLOR_BLUE);
			g.DrawString(apdat_.save_.strs[0], ret1[WNDRET_LEFT]+ret1[WNDRET_WIDTH]/2, ret1[WNDRET_TOP]+24, 2);
			int baseY=ret1[WNDRET_TOP]+22+17;
			if (page_==0) {
				int wd=184;
				int lx=ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-wd)/2;
				resEvents_[eventId].seb[0].DrawFrame(g, lx+1,baseY
				                                     , resEvents_[eventId].img, 0,-1);
				// The sales chart is drawn over the event picture from the same origin, using
				// save_.ints[1].
				DrawMonthlySales(g, lx+1, baseY, apdat_.save_.ints[1], 1, int.MaxValue);
				
				// Labels for the left column. Entry 0 is blank so that it sits beside the
				// month/year header row; the other three are the row measures.
				string[] words=new string[]{ "", LT("売上")
					, LT("来場者数")
					, LT("満足")
				};
				for (int i=0; i<4; i++) {
					int x=ret1[WNDRET_LEFT]+6;
					int y=baseY+69+16*i;

					int[] ret2=main.AppData.FillRect2(g, x, y, 67, 17,
					                                  kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177),
					                                  kairo.unity.ui.Graphics.GetColorOfRGB(233,134,95));
					if (i!=0) {
						kairo.unity.ui.TextLayout.Draw (g, words[i], ret2[0]+1, ret2[1]+1, ret2[2]-2,ret2[3]-2,main.AppData.COLOR_WHITE, 0, 34);
					}
				}

				string[] words2=new string[]{ LT("今月"), LT("今年")};
				// Value cells are 82 wide, step 81, and start 67-1 past the labels, so
				// neighbouring cells share a 1-pixel border: column 0 at left+72, column 1 at
				// left+153. Row 0 holds the headers, row 1 sales as money, and rows 2 and 3
				// visitor and satisfaction counts through DrawNumConnmaImage.
				for (int i=0; i<4; i++) {
					for (int j=0; j<2; j++) {
						int x=ret1[WNDRET_LEFT]+6+67-1
							+j*81;
						int y=baseY+69+16*i;
						int[] ret2=null;
						if (i==0) {
						 ret2=main.AppData.FillRect2(g, x, y, 82, 17,
						                                  kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177),
						                                  kairo.unity.ui.Graphics.GetColorOfRGB(233,134,95));
						}else{
						 ret2=main.AppData.FillRect2(g, x, y, 82, 17,
						                                  kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177),
						                                  main.AppData.COLOR_WHITE);
						}
						if (i==0) {
							kairo.unity.ui.TextLayout.Draw (g, words2[j], ret2[0]+1, ret2[1]+1, ret2[2]-2,ret2[3]-2,main.AppData.COLOR_WHITE, 0, 34);
						}

						if (i==1) {
							long mony;
							if (j==0) {
								mony=apdat_.GetMonthSales();
							}else{
								mony=apdat_.GetYearSales();
							}
							apdat_.DrawNumMoneyImage(g, 20, "", 
							                  mony, "", 
							                  ret2[0]+ret2[2]/2, ret2[1]+ret2[3]/2+1, 0, 34);
						}else if (i==2) {
							long mony;
							if (j==0) {
								mony=apdat_.GetMonthCustomerNum();
							}else{
								mony=apdat_.GetYearCustomerNum();
							}
							apdat_.DrawNumConnmaImage(g, 21, "", 
							                   mony, main.AppData.NUM_NIN, 
							                  ret2[0]+ret2[2]/2, ret2[1]+ret2[3]/2+1, 0, 34);
						}else if (i==3) {
							long mony;
							if (j==0) {
								mony=apdat_.GetMonthManzokuNum();
							}else{
								mony=apdat_.GetYearManzokuNum();
							}
							apdat_.DrawNumConnmaImage(g, 21, "",  
							                   mony, "",
							                  ret2[0]+ret2[2]/2, ret2[1]+ret2[3]/2+1, 0, 34);
						}
					}
				}
				
				// Two footer lines, each with a rule 11 pixels below its label: total visitors and
				// monthly upkeep. Labels are placed at left+80 and figures at left+160.
				g.SetColor(193, 147, 98);
				g.FillRect((VIEW_W-180)/2, baseY+17+70+51+11, 180, 1);
				g.SetColor(main.AppData.COLOR_BLUE);
				g.DrawString(LT("累計来場者数"), ret1[WNDRET_LEFT]+80, baseY+17+70+51, 2);
				apdat_.DrawNumConnmaImage(g, 21, "", 
				                   apdat_.GetTotalCustomerNum(), main.AppData.NUM_NIN, 
				                  ret1[WNDRET_LEFT]+160,
				                   baseY+17+70+51+1, 0, 2);
				
				g.SetColor(193, 147, 98);
				g.FillRect((VIEW_W-180)/2, baseY+17+70+51+15+11, 180, 1);
				g.SetColor(main.AppData.COLOR_RED);
				g.DrawString(LT("維持費/月"), ret1[WNDRET_LEFT]+80, baseY+17+70+51+15, 2);
				apdat_.DrawNumMoneyImage(g, 22, "", 
				                  apdat_.GetIzihi(), "", 
				                  ret1[WNDRET_LEFT]+160,
				                  baseY+17+70+51+15+1, 0, 2);
			}else if (page_==1) {
				// Page 1 starts with a 210×102 box whose 16-pixel title bar is filled and
				// labelled.
				int[] ret2=apdat_.DrawBox2UVWH(g, (VIEW_W-210)/2,
				                                   baseY, 210, 102,0);
				// par is the title bar rectangle that the heading text is laid out in.
				int[] par=main.AppData.FillRect(g, ret2[0]+2, ret2[1]+2, ret2[2]-4, 16, kairo.unity.ui.Graphics.GetColorOfRGB(233,134,95));
				kairo.unity.ui.TextLayout.Draw (g, LT("育てるモノの全体情報"), par[0], par[1], par[2], par[3], main.AppData.COLOR_WHITE, 0, 34);
				
				int wd3=43;
				for (int i=0; i<data.HatakeData.TYPE_LIST2.Length; i++) {
					int ix=ret2[0]+8+i*wd3;
					int iy=ret2[1]+22;
					apdat_.resCom_.seb[24].DrawFrame(g, ix,iy, apdat_.resCom_.img, 10+data.HatakeData.TYPE_LIST2[i], 0);
					if (i==0) {
						apdat_.DrawNumImage(g, 20, "", apdat_.GetHatakeTypeNum(0), main.AppData.NUM_KO,
						             ix+18+38, iy+23, 0, 4);
					}else if (i==1) {
						apdat_.DrawNumImage(g, 20, "", apdat_.GetHatakeTypeNum(1), main.AppData.NUM_KO,
						             ix+18+38, iy+23, 0, 4);
					}else if (i==2) {
						apdat_.DrawNumImage(g, 20, "", apdat_.GetHatakeTypeNum(3), main.AppData.NUM_KO,
						             ix+18+38, iy+23, 0, 4);
					}else{
						apdat_.DrawNumImage(g, 20, "", apdat_.GetAnimalNum(), main.AppData.NUM_HIKI,
						             ix+18+38, iy+23, 0, 4);
					}
				}

				// 2×2 grid of farm parameter totals, num = i + j*2, with cells 97 pixels apart
				// horizontally and 19 vertically.
				for (int j=0; j<2; j++) {
					for (int i=0; i<2; i++) {
						int ix=ret2[0]+6+i*97;
						int iy=ret2[1]+40+j*19+20;
						int num=i+j*2;
						apdat_.resCom_.seb[166].DrawFrame(g, ix, iy, apdat_.resCom_.img, num, -1);
						g.SetColor(main.AppData.COLOR_BLACK);
						g.DrawString(data.HatakeData.PARAM_NAME[num], ix+18+1, iy+2);
						apdat_.DrawNumImage(g, 6, "", apdat_.GetTotalHatakeParam(num), "", ix+75, iy+3, 0, 2);
					}
				}

				// The second box is placed 4 pixels below the first, using the first box's bottom
				// from ret2.
				ret2=apdat_.DrawBox2UVWH(g, (VIEW_W-210)/2,
				                               ret2[1]+ret2[3]+4, 210, 60,0);
				par=main.AppData.FillRect(g, ret2[0]+2, ret2[1]+2, ret2[2]-4, 16, kairo.unity.ui.Graphics.GetColorOfRGB(233,134,95));
				kairo.unity.ui.TextLayout.Draw (g, LT("施設の全体情報"), par[0], par[1], par[2], par[3], main.AppData.COLOR_WHITE, 0, 34);
				
				wd3=98;
				int x =ret2[0]+6;
				int y =ret2[1]+5+16;
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(LT("施設の数"), x+wd3*0+8, y);
				apdat_.DrawNumImage(g, 20, "", apdat_.GetBuildingNum(), main.AppData.NUM_KO,
							 x+wd3*0+18+64, y+1, 0, 2);
				g.DrawString(LT("スタッフ"), x+wd3*1+8, y);
				apdat_.DrawNumImage(g, 20, "", apdat_.GetResidentNum(), main.AppData.NUM_NIN,
							 x+wd3*1+18+64, y+1, 0, 2);
				
				for (int i=0; i<2; i++) {
					int ix=ret2[0]+6+i*97;
					int iy=ret2[1]+38;
					int num=i+2;
					apdat_.resCom_.seb[165].DrawFrame(g, ix, iy, apdat_.resCom_.img, num, -1);
					g.SetColor(main.AppData.COLOR_BLACK);
					g.DrawString(data.ChipModel.PARAM_NAME[num], ix+18+1, iy+2);
					apdat_.DrawNumImage(g, 6, "", apdat_.GetTotalBuildingParam(num), "", ix+75, iy+3, 0, 2);
				}
			}else if (page_==2) {
				int[] ret2=apdat_.DrawBox2UVWH(g, (VIEW_W-210)/2,
				                                   baseY, 210, 135,0);
				int[] par=main.AppData.FillRect(g, ret2[0]+2, ret2[1]+2, ret2[2]-4, 16, kairo.unity.ui.Graphics.GetColorOfRGB(233,134,95));
				kairo.unity.ui.TextLayout.Draw (g, LT("育てるモノの内訳"), par[0], par[1], par[2], par[3], main.AppData.COLOR_WHITE, 0, 34);
				
				// Left header column: one cell 37 high for the icon row, then four cells 20 high
				// stepping 19 so their borders overlap. Cell i (i≥1) starts 36 + 19(i-1) below the
				// top, which matches the value rows drawn beside it.
				for (int i=0; i<5; i++) {
					int x=ret2[0]+3;
					int y=ret2[1]+19;
					int h=37;
					if (i>0) {
						h=20;
						y+=36+(h-1)*(i-1);
					}
					main.AppData.FillRect2(g, x, y, 16, h, kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177),
					                                  kairo.unity.ui.Graphics.GetColorOfRGB(233,134,95));
					if (i>0) {
						apdat_.resCom_.seb[166].DrawFrame(g, x, y+2, apdat_.resCom_.img, 
						          i-1, -1);
					}
				}
				// One 47-pixel column per entry of TYPE_LIST2, with 48-wide cells sharing a
				// border. The counts use GetHatakeTypeNum 0, 1 and 3 for the first three entries
				// and GetAnimalNum for any later one. Under each icon, four cells show
				// GetHatakeParam for parameters 0–3 of that type.
				for (int i=0; i<data.HatakeData.TYPE_LIST2.Length; i++) {
					int ix=ret2[0]+3+16-1+47*i;
					int iy=ret2[1]+19;
					int[] par23=main.AppData.FillRect2(g, ix, iy, 48, 37, kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177),
					                                  kairo.unity.ui.Graphics.GetColorOfRGB(233,134,95));

					int ix2=par23[0]-13;
					int iy2=par23[1]+2;
					apdat_.resCom_.seb[24].DrawFrame(g, ix2,iy2, apdat_.resCom_.img, 10+data.HatakeData.TYPE_LIST2[i], 0);
					if (i==0) {
						apdat_.DrawNumImage(g, 20, "", apdat_.GetHatakeTypeNum(0), main.AppData.NUM_KO,
						             ix2+18+38, iy2+23, 0, 4);
					}else if (i==1) {
						apdat_.DrawNumImage(g, 20, "", apdat_.GetHatakeTypeNum(1), main.AppData.NUM_KO,
						             ix2+18+38, iy2+23, 0, 4);
					}else if (i==2) {
						apdat_.DrawNumImage(g, 20, "", apdat_.GetHatakeTypeNum(3), main.AppData.NUM_KO,
						             ix2+18+38, iy2+23, 0, 4);
					}else{
						apdat_.DrawNumImage(g, 20, "", apdat_.GetAnimalNum(), main.AppData.NUM_HIKI,
						             ix2+18+38, iy2+23, 0, 4);
					}
					
					for (int j=0; j<4; j++) {
						int jy=iy+37-1+j*19;
						int[] par55=main.AppData.FillRect2(g, ix, jy, 48, 20, kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177),
						                                   main.AppData.COLOR_WHITE);
						int val=apdat_.GetHatakeParam(j, data.HatakeData.TYPE_LIST2[i]);
						apdat_.DrawNumImage(g, 6, "", val, "", par55[0]+par55[2]/2, par55[1]+par55[3]/2, 0, 34);
					}
				}
				
				// Footer lines below the box show contest and tournament wins with NUM_KAI as the
				// suffix.
				g.SetColor(193, 147, 98);
				g.FillRect((VIEW_W-180)/2,ret2[1]+ret2[3]+3+11,180,1);
				g.SetColor(main.AppData.COLOR_BLUE);
				g.DrawString(LT("コンテスト優勝"),ret1[WNDRET_LEFT]+80,ret2[1]+ret2[3]+3, 2);
				apdat_.DrawNumConnmaImage(g, 21, "", 
				                   apdat_.GetContestClearNum(), main.AppData.NUM_KAI, 
				                  ret1[WNDRET_LEFT]+160,ret2[1]+ret2[3]+3+1,
				                   0, 2);
				g.SetColor(193, 147, 98);
				g.FillRect((VIEW_W-180)/2,ret2[1]+ret2[3]+3+15+11,180,1);
				g.SetColor(main.AppData.COLOR_BLUE);
				g.DrawString(LT("大会優勝"),ret1[WNDRET_LEFT]+80,ret2[1]+ret2[3]+3+15, 2);
				apdat_.DrawNumConnmaImage(g, 21, "", 
				                   apdat_.GetTaikaiClearNum(), main.AppData.NUM_KAI, 
				                  ret1[WNDRET_LEFT]+160,ret2[1]+ret2[3]+3+15+1,
				                   0, 2);
			}
			return;
		}
		
		// Item-received panel built from resInterface_ seb[60]. Sprite parts 1, 2 and 3 give the
		// boxes for the heading, the item name and the count line; each is read as x offset [6]
		// and y offset [7] from the panel anchor, width [4] and height [5].
		if (type_==TYPE_GET_ITEM) {
			// Both counters come from identical GetAnimationFrame calls.
			int animationFrame=GetAnimationFrame(frame_, 10, 0);
			int animationFrame2=GetAnimationFrame(frame_, 10, 0);
			
			data.ItemData data3=apdat_.itemData_[value1_];
			
			int ofy=apdat_.resInterface_.seb[60].GetBoundingRect()[3];
			int ofsx=VIEW_W/2;
			// The panel slides down 10 pixels into place while its alpha rises from 64 to 255 over
			// 10 animation frames. Render mode 0 is restored after the count line.
			int ofsy=(VIEW_H-ofy)/2
				+kairo.unity.graph.Graph.Easing(-10, 0, 10, animationFrame, 80);
			int alp=kairo.unity.graph.Graph.Easing(64,255,10,animationFrame,80);
			g.SetRenderMode(1, alp, 255-alp);
			apdat_.resInterface_.seb[60].DrawFrame(g, ofsx,ofsy, apdat_.resInterface_.img,0,-1);
			int[] shirushi=apdat_.resInterface_.seb[60].GetSprite(0,1);
			kairo.unity.ui.TextLayout.Draw (g, LT("アイテムGET!!"), ofsx+shirushi[6], ofsy+shirushi[7], shirushi[4],shirushi[5],main.AppData.COLOR_BLACK, 0, 34);
			shirushi=apdat_.resInterface_.seb[60].GetSprite(0,2);
			kairo.unity.ui.TextLayout.Draw (g, data3.name_, ofsx+shirushi[6], ofsy+shirushi[7], shirushi[4],shirushi[5],main.AppData.COLOR_BLACK, 0, 34);
			data3.Draw(g, ofsx-24,ofsy+53);

			int ef=animationFrame2%apdat_.resCom_.seb[41].GetMaxFrame();
			apdat_.DrawSebScale2(g, ofsx-72, ofsy+87, apdat_.resCom_.seb[41], ef, 100, null, null, null);
			apdat_.DrawSebScale2(g, ofsx+72, ofsy+87, apdat_.resCom_.seb[42], ef, 100, null, null, null);
			
			shirushi=apdat_.resInterface_.seb[60].GetSprite(0,3);
			// The count line unrolls to the height shirushi[5] over 10 frames; <0> is value2_.
			int magicS=kairo.unity.graph.Graph.Easing(0, shirushi[5], 10, animationFrame2,0);
			g.ClipRect(ofsx+shirushi[6], ofsy+shirushi[7], shirushi[4],magicS,true);
			string word=kairo.unity.util.StringUtil.Replace(LT("<0>個手に入れました!!"),""+value2_);
			kairo.unity.ui.TextLayout.Draw (g, word,
			                                ofsx+ shirushi[6], ofsy+shirushi[7],shirushi[4],shirushi[5],main.AppData.COLOR_BLACK, 0, 34);
			g.PopClip();
			g.SetRenderMode(0, 255, 0);
			
			// The marker and the only touch area of this branch appear from frame 20, so before
			// then no touch is registered for this window.
			if(frame_>=20) {
				apdat_.resCom_.seb[8].Draw(g, ofsx+shirushi[6]+shirushi[4]-10, ofsy+shirushi[7]+shirushi[5]-5, apdat_.resCom_.img,-1);
				surface.GameView.AddTouch(2);
			}
			return;
		}
		
		// Window for an item that can now be bought, in a 224×174 box. With _useSc, the whole game
		// area is first filled white under render mode 1 at origin 0,0. The try/finally puts the
		// previous origin back even if a draw call throws.
		if (type_==20) {
			int orgx=g.GetOriginX();
			int orgy=g.GetOriginY();
			
			try {
				g.SetOrigin(0, 0);
				if (_useSc) {
					g.SetRenderMode(1,128,127);
					g.SetColor(main.AppData.COLOR_WHITE);
					g.FillRect(0,0,view_.GetGameWidth(),view_.GetGameHeight());
					g.SetRenderMode(0,255,0);
				}
			} finally {
				g.SetOrigin(orgx, orgy);
			}
			
			string title = LT("新しいアイテム");
			int flag=WNDFLAG_BOX;
			int[] ret1 = DrawWindow (g, 224, 174, title, 
			                         7, 105, 6,flag);
			// An aqua area 77 pixels high, with a 1-pixel blue border, sits 26 pixels below the
			// window top. The item icon is centred in it, 45 pixels below the top.
			g.SetColor(97, 116, 255);
			g.FillRect(ret1[WNDRET_LEFT]+7,ret1[WNDRET_TOP]+26, ret1[WNDRET_WIDTH]-14,77);
			g.ClipRect(ret1[WNDRET_LEFT]+7+1,ret1[WNDRET_TOP]+26+1, ret1[WNDRET_WIDTH]-14-2,75,true);
			g.SetColor(main.AppData.COLOR_AQUA);
			g.FillRect(ret1[WNDRET_LEFT]+7+1,ret1[WNDRET_TOP]+26+1, ret1[WNDRET_WIDTH]-14-2,75);
			g.PopClip();

			int x9=ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-36)/2;
			int y9=ret1[WNDRET_TOP]+45;
			apdat_.itemData_[value1_].Draw(g, x9, y9);
			int animationFrame=30;

			if (frame_>=animationFrame
			    && frame_<animationFrame+apdat_.resCom_.seb[60].GetMaxFrame()) {
				int f=frame_-(animationFrame);
				apdat_.resCom_.seb[60].DrawFrame(g, x9+18, y9+18, apdat_.resCom_.img,f,-1);
			}
			
			if (frame_>=animationFrame+8) {
				int f=frame_-(animationFrame+8);
				f%=apdat_.resCom_.seb[89].GetMaxFrame();
				apdat_.resCom_.seb[89].DrawFrame(g, x9+18, ret1[WNDRET_TOP]+16, apdat_.resCom_.img,f,-1);
			}	
			
			int starY=ret1[WNDRET_TOP]+92;
			int fLR=(frame_-animationFrame)%apdat_.resCom_.seb[41].GetMaxFrame();
			if (fLR<0) {
				fLR=0;
			}
			apdat_.DrawSebScale2(g, ret1[WNDRET_LEFT]+36, starY, apdat_.resCom_.seb[41], fLR, 100, null, null, null);
			apdat_.DrawSebScale2(g, ret1[WNDRET_LEFT]+ret1[WNDRET_WIDTH]-36, starY, apdat_.resCom_.seb[42], fLR, 100, null, null, null);
			
			int magicS=frame_-(animationFrame);
			if (magicS<0) {
				magicS=0;
			}
			// Here the text unrolls inside the window's own box (WNDRET_BOX_*), which DrawWindow
			// returns for WNDFLAG_BOX, rather than inside a separate text box.
			int wordH=kairo.unity.graph.Graph.Easing(0, ret1[WNDRET_BOX_HEIGHT], 40, magicS, 0);
			g.SetClip(ret1[WNDRET_BOX_LEFT],ret1[WNDRET_BOX_TOP],ret1[WNDRET_BOX_WIDTH],wordH);
			string word= kairo.unity.util.StringUtil.Replace(LT("<co=003CFF>『<0>』</co>が\n購入できるようになりました!!"),""+apdat_.itemData_[value1_].name_);
			kairo.unity.ui.TextLayout.Draw (g, word, ret1[WNDRET_BOX_LEFT], ret1[WNDRET_BOX_TOP],ret1[WNDRET_BOX_WIDTH],ret1[WNDRET_BOX_HEIGHT],main.AppData.COLOR_BLACK, 4, 34);
			g.ClearClip();
			if (frame_>=80) {
				apdat_.resCom_.seb[8].Draw(g,ret1[WNDRET_BOX_RIGHT]-4,ret1[WNDRET_BOX_BOTTOM]-5, apdat_.resCom_.img,-1);
			}

			surface.GameView.AddTouch(2,kairo.unity.surface.TouchOption.Create(2));
			return;
		}
		
		// Year-end ranking: a 2×2 grid of 110×71 cards, num = i + j*2, each with its own four
		// colours. Page 0 shows each entry's value and rank, and page 1 shows the bonus for each
		// rank. A second pass draws striped shutters that open over the cards, and a single button
		// sends 1<<17 | 100.
		if (type_==TYPE_NENMATSU_RANKING) {
			int[] ret1 = DrawWindow (g, WINDOW_WIDTH, WINDOW_HEIGHT, LT("年末ランキング発表"), 16, 5, 43, 0);
			int width=110;
			int height=71;
			int sta_y=ret1[WNDRET_TOP]+23;
			
			// Image expand is 0 while the cards are drawn and is set to 0.2 just before the
			// branch's only return.
			kairo.unity.ui.Graphics.SetImageExpand(0);
			
			int[] color0={
				kairo.unity.ui.Graphics.GetColorOfRGB(103,71,24),
				kairo.unity.ui.Graphics.GetColorOfRGB(0,79,200),
				kairo.unity.ui.Graphics.GetColorOfRGB(129,67,79),
				kairo.unity.ui.Graphics.GetColorOfRGB(39,89,0)
			};
			int[] color1={
				kairo.unity.ui.Graphics.GetColorOfRGB(234,148,33),
				kairo.unity.ui.Graphics.GetColorOfRGB(110,180,255),
				kairo.unity.ui.Graphics.GetColorOfRGB(255,102,143),
				kairo.unity.ui.Graphics.GetColorOfRGB(93,176,0)
			};
			int[] color3={
				kairo.unity.ui.Graphics.GetColorOfRGB(176,117,41),
				kairo.unity.ui.Graphics.GetColorOfRGB(0,101,254),
				kairo.unity.ui.Graphics.GetColorOfRGB(194,90,109),
				kairo.unity.ui.Graphics.GetColorOfRGB(62,139,0)
			};
			int[] color4={
				kairo.unity.ui.Graphics.GetColorOfRGB(255,230,193),
				kairo.unity.ui.Graphics.GetColorOfRGB(193,239,255),
				kairo.unity.ui.Graphics.GetColorOfRGB(255,211,193),
				kairo.unity.ui.Graphics.GetColorOfRGB(180,249,199)
			};
			
			int eventId=eventIds_[0];
			for (int j=0; j<2; j++) {
				int y=sta_y+height*j
					+j*4;
				for (int i=0; i<2; i++) {
					int x=ret1[WNDRET_LEFT]+10+width*i
						+i*2;
					int num=i+j*2;
					int[] ret3=main.AppData.FillRect4(g, x, y, width, height,
					                                  color0[num],color1[num],color3[num],color4[num]);
					
					// The event picture uses frame num on page 0 and during the first 10 frames of
					// page 1, and frame 4 + num after that.
					int imgFrm;
					if (page_==0 ||
					    (page_==1 && frame2_<10)	
					    ) {
						imgFrm=num;
					}else{
						imgFrm=4+num;
					}
					resEvents_[eventId].seb[0].DrawFrame(g, 
					                                     ret3[0]+3,ret3[1]+3, 
					                                     resEvents_[eventId].img, imgFrm, -1);
					
					data.RankingData data2=(data.RankingData)ary1_.ElementAt(num);
					if (page_==0 ||
					    (page_==1 && frame2_<10)	
					    ) {
						main.AppData.DrawStringBold(g, data2.name_, ret3[0]+4, ret3[1]+4, 
						                            kairo.unity.ui.Graphics.GetColorOfRGB(69,69,69), main.AppData.COLOR_WHITE,1);
						g.SetColor(main.AppData.COLOR_BLACK);
						// data2.type_ picks the value style: 0 is money, 1 is a visitor count with
						// up to three characters, 2 is a plain figure, and 3 is a plain figure
						// with up to three humans.
						if (data2.type_==0) {
							apdat_.DrawNumMoneyImage(g, 21, "", data2.GetValue(), "", 
							                  ret3[0]+ret3[2]-6, ret3[1]+19, 0,4);
						}else if (data2.type_==1) {
							g.SetClip(ret3[0]+3,ret3[1]+3,ret3[2]-6,ret3[3]-6);
							// cn remembers where the scan stopped, so the three picks are all
							// different. Each slot takes the next characters_ entry that is
							// non-null, has state_ 1 and passes Check(8), and draws it at the card
							// centre, 25 pixels left, or 25 pixels right. If fewer entries
							// qualify, the later slots stay empty.
							int cn=0;
							for (int i2=0; i2<3; i2++) {
								for (int j2=cn; j2<apdat_.characters_.Length; j2++) {
									if (apdat_.characters_[j2]==null) {
										continue;
									}
									if (apdat_.characters_[j2].state_!=1) {
										continue;
									}
									if (!apdat_.characters_[j2].Check(8)) {
										continue;
									}
									cn=j2+1;
									int motion=18;
									int frm=0;
									int xf2=ret3[0]+ret3[2]/2;
									if (i2==1){
										xf2-=25;
									}else if (i2==2){
										xf2+=25;
									}
									apdat_.characters_[j2].Draw(g, xf2, ret3[1]+53, motion, frm, 0);
									break;
								}
							}
							g.ClearClip();
							apdat_.DrawNumConnmaImage(g, 21, "", data2.GetValue(), main.AppData.NUM_NIN, 
							                  ret3[0]+ret3[2]-6, ret3[1]+19, 0,4);
						}else if (data2.type_==2) {
							apdat_.DrawNumImage(g, 6, data2.GetValue(), ret3[0]+ret3[2]-6, ret3[1]+19,0,4);
						}else if (data2.type_==3) {
							g.SetClip(ret3[0]+3,ret3[1]+3,ret3[2]-6,ret3[3]-6);
							// The same three-slot pick over humans_, taking entries with type_ 0
							// and without flag bit 32. cn advances on every element examined, and
							// the outer loop stops once the list is exhausted. The figures switch
							// to motion 50 ten frames after this card's sRankingStartFrame.
							int cn=0;
							for (int i2=0; i2<3; i2++) {
								for (int j2=cn; j2<apdat_.humans_.Size(); j2++) {
									game.Human hm=apdat_.humans_.ElementAt(cn);
									cn++;
									if (hm.type_!=0) {
										continue;
									}
									if (kairo.unity.util.BitUtil.Check(hm.flag_, 32)) {
										continue;
									}
									int motion=18;
									int frm=0;
									int frm2=frame_-data.RankingData.sRankingStartFrame[num]-10;
									if (frm2>=0){
										motion=50;
										frm=frm2%apdat_.resBody_.seb[motion].GetMaxFrame();
									}
									int xf2=ret3[0]+width/2;
									if (i2==1){
										xf2-=25;
									}else if (i2==2){
										xf2+=25;
									}
									hm.Draw(g, xf2, ret3[1]+53, motion, frm, null);
									break;
								}
								if (cn>=apdat_.humans_.Size()) {
									break;
								}
							}
							g.ClearClip();
							apdat_.DrawNumImage(g, 6, data2.GetValue(), ret3[0]+ret3[2]-6, ret3[1]+19,0,4);
						}
					}else if (page_==1) {
						// Page 1 card: frame 1 of seb[17], bobbing one pixel every 10 update_
						// ticks, and the bonus for sRanking[num] drawn as money.
						apdat_.resCom_.seb[17].DrawFrame(g,ret3[0]+ret3[2]/2,ret3[1]+15-update_/10%2,
	                                                                             apdat_.resCom_.img,1,-1);
						apdat_.DrawNumMoneyImage(g, 20, "", data2.GetBonusValue(data.RankingData.sRanking[num]),"",
					                  ret3[0]+ret3[2]/2,ret3[1]+30,0,2);
					}
					
					// From the card's sRankingEffectFrame, the previous best_ scrolls up 13 pixels
					// out of a 12-pixel strip while the new sRanking scrolls up 12 pixels into it,
					// over 8 frames. When save_.ints[0] is 0, a resNum_ seb[20] frame is drawn
					// where best_ would go.
					if (frame_>=data.RankingData.sRankingEffectFrame[num]) {
						int animationFrame=frame_-data.RankingData.sRankingEffectFrame[num];
						int y10=ret3[1]+55;
						int y11=ret3[1]+55+12;
						y10-=kairo.unity.graph.Graph.Easing(0, 13, 8, animationFrame, 80);
						y11-=kairo.unity.graph.Graph.Easing(0, 12, 8, animationFrame, 80);
						g.SetClip(0,ret3[1]+55,VIEW_W,12);
						if (apdat_.save_.ints[0]>0) {
							apdat_.DrawNumImage(g, 0, data2.best_, ret3[0]+35, y10, 0,2);
						}else{
							apdat_.resNum_.seb[20].DrawFrame(g, ret3[0]+35-4, y10+1, apdat_.resNum_.img, 13, -1);
						}
						apdat_.DrawNumImage(g, 0, data.RankingData.sRanking[num], ret3[0]+35, y11, 0,2);
						g.ClearClip();
					}else{
						if (apdat_.save_.ints[0]>0) {
							apdat_.DrawNumImage(g, 0, data2.best_, ret3[0]+35, ret3[1]+55, 0,2);
						}else{
							apdat_.resNum_.seb[20].DrawFrame(g, ret3[0]+35-4, ret3[1]+55+1, apdat_.resNum_.img, 13, -1);
						}
					}

					// Frame 3 of seb[54] sits 51 pixels in when Jp, isKO, isSC or isTC is true,
					// and 12 pixels in otherwise.
					apdat_.resCom_.seb[54].DrawFrame(g, 
					                                 ret3[0]+(Jp()||apdat_.isKO()
					                                   ||apdat_.isSC()||apdat_.isTC()?51:12), 
					                                 ret3[1]+55, apdat_.resCom_.img,3,-1);

					if (apdat_.save_.ints[0]>0) {
						if (frame_>=data.RankingData.sRankingEffectFrame[num]) {
							int clipBottom=ret3[1]+57+12;
							int mendX=ret3[1]+57+12-1
								-kairo.unity.graph.Graph.Easing(0, 12, 8, 
								 frame_-data.RankingData.sRankingEffectFrame[num]
								 ,100);
							
							// mend = best_ − sRanking. A positive value picks arrow frame 0; a
							// negative one picks frame 1 and width argument 22; zero draws
							// nothing. Example: best_ 5 and new rank 2 give mend 3 and arrow frame
							// 0. The pair rises 12 pixels into view under a clip that ends at
							// ret3[1]+69.
							int mend=data2.best_-data.RankingData.sRanking[num];
							int wid=20;
							if (mend<0){
								wid=22;
							}
							if (mend!=0){
								int arrowFrm=0;
								if (mend<0){
									arrowFrm=1;
								}
								g.SetClip(0,0,VIEW_W,clipBottom);
								apdat_.resCom_.seb[123].DrawFrame(g, ret3[0]+57+6, mendX-3,
                                   apdat_.resCom_.img,arrowFrm,-1);
								apdat_.DrawNumImage(g, wid, "", mend, "", 
								                  ret3[0]+57+8+14, mendX,0, 1);
								g.ClearClip();
							}
						}
						if(page_==0 ||
							(page_==1 && frame2_>10)	
						) {
							// On page 0, and on page 1 after frame2_ 10, seb[101] blinks (10
							// frames on, 10 off) once the effect frame has passed, provided the
							// new rank number is below best_.
							if (frame_>data.RankingData.sRankingEffectFrame[num]
							    && data.RankingData.sRanking[num]<data2.best_
							    && frame_/10%2==0	
							    ) {
									apdat_.resCom_.seb[101].DrawFrame(g,ret3[0],ret3[1]+56-1,
	                                                                             apdat_.resCom_.img,0,-1);
							}
						}
					}
					
				}
			}
			// Shutter pass over the cards. brdT counts from 15 frames before the card's start
			// frame on page 0, and from frame2_ on page 1. Each 13-pixel band shows color0 fully
			// for brdT 0–4; for 5–9 color1 grows from the top while color0 shrinks (page 1 skips
			// the color0 part); for 10–14 color1 shrinks to nothing; from 15 nothing is drawn.
			for (int j=0; j<2; j++) {
				int y=sta_y+height*j
					+j*4;
				for (int i=0; i<2; i++) {
					int x=ret1[WNDRET_LEFT]+10+width*i
						+i*2;
					int num=i+j*2;

					int brdT=0;
					if (page_==0) {
						if (frame_>=data.RankingData.sRankingStartFrame[num]-15) {
							brdT=frame_-(data.RankingData.sRankingStartFrame[num]-15);
						}
					}else if (page_==1) {
						brdT=frame2_;
					}
					int heightS=13;
					int backColor1=color0[num];
					int backColor2=color1[num];
					int y6=heightS;
                    int h6=heightS-y6;
                    if (brdT<5) {
                        y6=heightS;
                        h6=heightS-y6;
                    }else if (brdT<10) {
                        y6=kairo.unity.graph.Graph.Easing(heightS, 0,5,brdT-5,0);
                        h6=heightS-y6;
						if (page_==1) {
							y6=0;
						}
                    }else if (brdT<15) {
                        y6=0;
                        h6=kairo.unity.graph.Graph.Easing(heightS, 0,5,brdT-10,0);
                    }else{
                        continue;
                    }
                    g.ClipRect(x+3,y+3,width-6,height-6
                               ,true);
                    // 71/13 gives 5 bands covering 65 pixels, exactly the clipped card interior of
                    // 71−6.
                    for (int i2=0; i2<height/heightS; i2++) {
                        if (y6>0) {
                            g.SetColor(backColor1);
                            g.FillRect(x+3,y+3+i2*heightS+h6,width-6,y6);
                        }
                        if (h6>0) {
                            g.SetColor(backColor2);
                            g.FillRect(x+3,y+3+i2*heightS,width-6,h6);
                        }
                    }
                    g.PopClip();
				}
			}
			
			// The button reads 次へ on page 0 and 閉じる on page 1. btnX centres n buttons 90 wide at
			// 96-pixel steps: one button starts at (W−96+6)/2 = (W−90)/2, and two start at
			// (W−186)/2.
			string[] at={ LT("次へ")};
			if (page_==1) {
				at=new string[] { LT("閉じる")};
			}
			int btnW=90;
			int btnH=33;
			int margin=btnW+6;
			int btnX=ret1[WNDRET_BOX_LEFT]+(ret1[WNDRET_BOX_WIDTH]-margin*at.Length+(margin-btnW))/2;
			int btnY=ret1[WNDRET_BOTTOM]-41;
			for (int i=0; i<at.Length; i++) {
				apdat_.resInterface_.seb[17].DrawFrame(g, btnX+margin*i,btnY, apdat_.resInterface_.img,0,-1);
				kairo.unity.ui.TextLayout.Draw (g, at[i], btnX+margin*i, btnY, btnW, btnH-3
				                                ,kairo.unity.ui.Graphics.GetColorOfRGB(0,0,0), 1, 34);
																			
				// Each button registers 1<<17 | (100+i), so button 0 carries 100 in the low bits.
				surface.GameView.AddTouch(g, 36, btnX+margin*i,btnY,btnW,btnH
				                          ,1<<17 | (100+i)
				                          , kairo.unity.surface.TouchOption.Create().Margin(0,0,0,0));
			}

			kairo.unity.ui.Graphics.SetImageExpand(0.2f);
			return;
		}
		
		// Scrollable contest list with one 218×24 row per element, a title bar, a scroll bar when
		// the elements exceed the visible grid, and per-row touch areas from AddScrollListTouch.
		if (type_==TYPE_CONTEST_LIST) {
			int[] ret1 = DrawWindowFull (g, LT("コンテストに参加しますか？"), 0, 0);

			int listY=61;
			int listX=(VIEW_W-218)/2;
			int closeW=0;
			ScrollList(24, closeW, false, false);
			
			int[] ret2=DrawListTitleBar(g, listX, listY-24, 218, 24);
			g.SetColor(main.AppData.COLOR_BLACK);
			g.DrawString(LT("名前"), ret2[0]+5, ret2[1]+ret2[3]/2, 32);
			g.DrawString(LT("過去最高"), ret2[0]+ret2[2]-4, ret2[1]+ret2[3]/2, 36);
			
			int viewOfsH=0;
			int viewH=listViewH_;
			int allH=GetLinesNum()*24;
			if (numElements_>numMaxViewW_*numMaxViewH_) {
				apdat_.DrawVerticalScroll00(g,listX+218+1,listY
				                            ,8
				                            ,viewH+viewOfsH
				                           , -touchScroll_ 
				                           , allH,
				                            viewH
				                           );
			}
			
			g.ClipRect(0,listY,VIEW_W,listViewH_,true);
			
			// On the first touch the drag area covers 2000×2000 starting at -1000,-1000, with flag
			// 32; otherwise it covers the list area, with flag 1.
			if (view_.CheckFirstTouch(17)) {
				surface.GameView.AddTouch(g,17
				                          , -1000,-1000, 2000,2000
				                          , 0, kairo.unity.surface.TouchOption.Drag(1,1)
				                          .Flag(32));
			}else{
				surface.GameView.AddTouch(g,17
				                          , listX,listY,218,viewH
				                          , 0, kairo.unity.surface.TouchOption.Drag(1,1)
				                          .Flag(1));
			}
			
			// Rows more than one line above scrollValue_, or more than numMaxViewH_+1 lines below
			// it, are skipped; the remaining rows are offset by touchScroll_. A row is greyed with
			// render mode 0 at 128/127 when apdat_.contest_ is set to a different contest, or when
			// the row's state_ is 2.
			for (int i=0; i<numElements_; i++) {
				int x2=listX+i%numMaxViewW_*218;
				int y2=listY+i/numMaxViewW_*24
					+touchScroll_;
				if (i/numMaxViewW_<scrollValue_-1
				    || i/numMaxViewW_>scrollValue_+numMaxViewH_+1
				    ) {
					continue;
				}
				data.ContestData cont=(data.ContestData)ary1_.ElementAt(i);
				bool okok=true;
				if (apdat_.contest_!=null && cont!=apdat_.contest_.data_) {
					okok=false;
				}
				if (cont.state_==2) {
					okok=false;
				}
				if (!okok) {
					g.SetRenderMode(0, 128,127);
				}
				int[] ret3=DrawListRow(g, x2, y2, 218, 24);
				if (!okok) {
					g.SetRenderMode(0, 255,0);
				}
				int[] ret4=main.AppData.FillRect(g, ret3[0]+ret3[2]-54, ret3[1], 52, 22,
				                                 kairo.unity.ui.Graphics.GetColorOfRGB(243,181,201));
				apdat_.resCom_.seb[125].DrawFrame(g, ret3[0]+2, ret3[1]+1,apdat_.resCom_.img,cont.icon_,-1);
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(cont.name_, ret3[0]+2+21, ret3[1]+ret3[3]/2, 32);
				// Right-hand cell: 参加中 for the contest in progress. Otherwise, for state_ 1, it
				// shows best_, or when best_ is -1 a seb[49] sprite that switches frame every 10
				// loopCounter_ ticks (frame 1 for the first ten of each twenty).
				if (apdat_.contest_!=null && apdat_.contest_.data_==cont) {
					g.SetColor(main.AppData.COLOR_BLUE);
					g.DrawStringBold(LT("参加中"), ret4[0]+ret4[2]/2, ret4[1]+ret4[3]/2, main.AppData.COLOR_WHITE, 34);
				}else if (cont.state_==1) {
					if (cont.best_!=-1) {
						apdat_.DrawNumImage(g, 7, "", cont.best_, "", ret4[0]+ret4[2]/2, ret4[1]+ret4[3]/2,0,34);
					}else{
						int ss=0;
						if (loopCounter_%20/10==0) {
							ss=1;
						}
						apdat_.resCom_.seb[49].DrawFrame(g,ret4[0]+(ret4[2]-28)/2,ret4[1]+(ret4[3]-16)/2, apdat_.resCom_.img,ss,-1);
					}
				}
				
				AddScrollListTouch(g, ret3[0], ret3[1], ret3[2], ret3[3], listY, viewH, i, 5);
			}
			
			g.PopClip();
			return;
		}
		
		// Two-page detail window for contestData_. select_ and the element count are passed to
		// DrawWindow only when ary1_ has more than one entry. Page 0 is a four-row table; any
		// other page shows the past best and the win bonus.
		if (type_==TYPE_CONTEST_CONFIRM) {
			int sel0=-1;
			int sel1=-1;
			if (ary1_.Size()>1) {
				sel0=select_;
				sel1=ary1_.Size();
			}
			int[] ret1 = DrawWindow (g, WINDOW_WIDTH, WINDOW_HEIGHT, LT("コンテストへ参加しますか？"), 16, 5, 43,0,sel0,sel1);
			data.ContestData data2=contestData_;
			if (apdat_.contest_!=null && apdat_.contest_.data_==data2) {
				g.SetColor(main.AppData.COLOR_WHITE);
				g.DrawStringBold(LT("参加中"),  ret1[WNDRET_LEFT], ret1[WNDRET_TOP]+26, 1);
			}
			
			int width=208;
			int height=125;
			int x=ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-width)/2;
			int y=ret1[WNDRET_TOP]+ 20 +23;
			
			// Rows 28 and 44 pixels high step by height−1 so their borders touch: row tops at y,
			// y+27, y+70 and y+97.
			if (page_==0) {
				int rowH=28;
				int rowH2=44;
				int labelW=62;
				int valueW=width-labelW+1;
				int stepY=rowH-1;
				int stepY2=rowH2-1;

				int[] ret2=main.AppData.FillRect2(g, x, y+stepY*0+stepY2*0, labelW, rowH
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(233, 134, 95)
				                                  );
				int[] ret3=main.AppData.FillRect2(g, ret2[0]+ret2[2]-1, ret2[1], valueW, rowH
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(254, 248, 246)
				                                  );
				kairo.unity.ui.TextLayout.Draw (g, LT("審査対象"), ret2[0]+2, ret2[1]+2
				                                , ret2[2]-4,ret2[3]-4, main.AppData.COLOR_WHITE, 0, 34);
				g.SetColor(main.AppData.COLOR_BLUE);
				apdat_.resCom_.seb[125].DrawFrame(g, ret3[0]+6, ret3[1]+4
				                                         ,apdat_.resCom_.img,data2.icon_,-1);
				g.DrawString(data2.GetShinsaName(), ret3[0]+6+21, ret3[1]+ret3[3]/2, 32);

				ret2=main.AppData.FillRect2(g, x, y+stepY*1+stepY2*0, labelW, rowH2
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(233, 134, 95)
				                                  );
				ret3=main.AppData.FillRect2(g, ret2[0]+ret2[2]-1, ret2[1], valueW, rowH2
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(254, 248, 246)
				                                  );
				kairo.unity.ui.TextLayout.Draw (g, LT("審査項目"), ret2[0]+2, ret2[1]+2
				                                , ret2[2]-4,ret2[3]-4, main.AppData.COLOR_WHITE, 0, 34);
				
				// Farm contests show four parameters in a 2×2 grid with seb[166]; other contests
				// show ChipModel parameters 2 and 3 with seb[165]. Parameters whose GetShinsaParam
				// is 0 or less are drawn grey under render mode 0 at 128/127, and the mode is
				// reset after each icon.
				if (data2.IsHatake()) {
					int stepH=18;
					int stepW=68;
					for (int j=0; j<2; j++) {
						for (int i=0; i<2; i++) {
							int x2=ret3[0]+8+i*stepW;
							int y3=ret3[1]+5+j*stepH;
							int num=i+j*2;
							if (data2.GetShinsaParam(num)>0) {
								g.SetColor(main.AppData.COLOR_BLUE);
							}else{
								g.SetRenderMode(0, 128,127);
								g.SetColor(144, 144, 144);
							}
							apdat_.resCom_.seb[166].DrawFrame(g, x2,y3, apdat_.resCom_.img,num,-1);
							g.SetRenderMode(0, 255,0);
							g.DrawString(data.HatakeData.PARAM_NAME[num], x2+18, y3+2);
						}
					}
				}else{
					int stepW=68;
					for (int i=2; i<4; i++) {
						int pos=i;
						int x2=ret3[0]+8+(i-2)*stepW;
						int y3=ret3[1]+14;
						if (data2.GetShinsaParam(pos)>0) {
							g.SetColor(main.AppData.COLOR_BLUE);
						}else{
							g.SetRenderMode(0, 128,127);
							g.SetColor(144, 144, 144);
						}
						apdat_.resCom_.seb[165].DrawFrame(g, x2,y3, apdat_.resCom_.img,pos,-1);
						g.SetRenderMode(0, 255,0);
						g.DrawString(data.ChipModel.PARAM_NAME[pos], x2+18, y3+2);
					}
				}
				
				ret2=main.AppData.FillRect2(g, x, y+stepY*1+stepY2*1, labelW, rowH
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(233, 134, 95)
				                                  );
				ret3=main.AppData.FillRect2(g, ret2[0]+ret2[2]-1, ret2[1], valueW, rowH
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(254, 248, 246)
				                                  );
				kairo.unity.ui.TextLayout.Draw (g, LT("審査員"), ret2[0]+2, ret2[1]+2
				                                , ret2[2]-4,ret2[3]-4, main.AppData.COLOR_WHITE, 0, 34);
				// The judge count is drawn, then frame 1 of seb[54] placed 8 pixels per digit
				// after it. GetFig gives the digit count, so 12 judges put the sprite at +23.
				apdat_.DrawNumImage(g, 1, "", data2.num_, "", ret3[0]+6, ret3[1]+8, 0, 1);
				int libedS=8*main.AppData.GetFig(data2.num_);
				apdat_.resCom_.seb[54].DrawFrame(g, ret3[0]+6+1+libedS, ret3[1]+9, apdat_.resCom_.img,1,-1);
				
				ret2=main.AppData.FillRect2(g, x, y+stepY*2+stepY2*1, labelW, rowH
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(233, 134, 95)
				                                  );
				ret3=main.AppData.FillRect2(g, ret2[0]+ret2[2]-1, ret2[1], valueW, rowH
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(254, 248, 246)
				                                  );
				kairo.unity.ui.TextLayout.Draw (g, LT("エリア"), ret2[0]+2, ret2[1]+2
				                                , ret2[2]-4,ret2[3]-4, main.AppData.COLOR_WHITE, 0, 34);

				// A positive range_ is drawn as range_ followed by ×range_ and then seb[122].
				// Example: 5 draws 5, then ×5 eight pixels further on, then the sprite at +32.
				// Otherwise 全体 is shown.
				if (data2.range_>0) {
					libedS=8*main.AppData.GetFig(data2.range_);
					apdat_.DrawNumImage(g, 20, "", data2.range_, "", ret3[0]+6, ret3[1]+ret3[3]/2, 0,33);
					apdat_.DrawNumImage(g, 20, main.AppData.NUM_MUL, data2.range_, "", ret3[0]+6+1+libedS, ret3[1]+ret3[3]/2, 0,33);
					apdat_.resCom_.seb[122].DrawFrame(g, ret3[0]+6+1+libedS*2+9, ret3[1]+10, apdat_.resCom_.img,0,-1);
				}else{
					g.SetColor(main.AppData.COLOR_BLUE);
					g.DrawString(LT("全体"), ret3[0]+6, ret3[1]+ret3[3]/2, 32);
				}
			}else{
				int[] ret6=main.AppData.FillRect2(g, x, y, width, height,
				                                  kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177), main.AppData.COLOR_WHITE);
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(LT("過去最高"), ret6[0]+4, ret6[1]+4, 1);
				string word;
				// best_ -1 means there is no record: the text is red and the counts are dashes.
				// Otherwise the kinds and the count fill <0> and <1>, passed together as one
				// tab-joined argument.
				if (data2.best_==-1) {
					word=LT("記録がありません");
					g.SetColor(main.AppData.COLOR_RED);
				}else{
					word=kairo.unity.util.StringUtil.Replace(LT("<0>票"), ""+data2.best_);
					g.SetColor(main.AppData.COLOR_BLUE);
				}
				g.DrawString(word, ret6[0]+ret6[2]-4, ret6[1]+4, 4);
				if (data2.IsHatake()) {
					g.SetColor(main.AppData.COLOR_BLUE);
					if (data2.best_==-1) {
						word=LT("--種類　　--ﾏｽ");
					}else{
						word=kairo.unity.util.StringUtil.Replace(LT("<0>種類　　<1>ﾏｽ"), "" + data2.bestSyuruiNum_+"\t"+data2.bestNum_);
					}
					g.DrawString(word, ret6[0]+ret6[2]/2, ret6[1]+4+16, 2);
					
					int w2=102;
					int h4=20;
					for (int j=0; j<2; j++) {
						for (int i=0; i<2; i++) {
							int x2=ret6[0]+3+i*(w2-1);
							int y3=ret6[1]+4+32+j*(h4-1);
							int[] ret2=main.AppData.FillRect2(g, x2, y3, w2, h4
						                                  , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
							                                  , kairo.unity.ui.Graphics.GetColorOfRGB(233, 134, 95)
							                                  );
							int num=i+j*2;
							int val=0;
							if (num==0) {
								val=data2.bestPara0_;
							}
							if (num==1) {
								val=data2.bestPara1_;
							}
							if (num==2) {
								val=data2.bestPara2_;
							}
							if (num==3) {
								val=data2.bestPara3_;
							}
							g.SetColor(main.AppData.COLOR_WHITE);
							if (data2.GetShinsaParam(num)<=0) {
								g.SetRenderMode(0, 128,127);
							}
							apdat_.resCom_.seb[166].DrawFrame(g, x2+2,y3+2, apdat_.resCom_.img,num,-1);
							g.DrawString(data.HatakeData.PARAM_NAME[num], x2+2+18+1 ,y3+2+2);
							// A parameter that is not judged, or whose best is 0 or less, shows
							// two resNum_ seb[20] frames 8 pixels apart instead of a number.
							if (data2.GetShinsaParam(num)<=0 || val<=0) {
								apdat_.resNum_.seb[20].DrawFrame(g, x2+2+75 ,ret2[1]+(ret2[3]-10)/2, apdat_.resNum_.img, 13, -1);
								apdat_.resNum_.seb[20].DrawFrame(g, x2+2+75-8 ,ret2[1]+(ret2[3]-10)/2, apdat_.resNum_.img, 13, -1);
							}else{
								apdat_.DrawNumImage(g, 6, "", val, "", x2+2+75 ,y3+2+3, 0, 2);
							}
							g.SetRenderMode(0, 255,0);
						}
					}
				}else{
					g.SetColor(main.AppData.COLOR_BLUE);
					if (data2.best_==-1) {
						word=LT("--種類　　--ｺ");
					}else{
						word=kairo.unity.util.StringUtil.Replace(LT("<0>種類　　<1>ｺ"), "" + data2.bestSyuruiNum_+"\t"+data2.bestNum_);
					}
					g.DrawString(word, ret6[0]+ret6[2]/2, ret6[1]+4+16, 2);
					
					int w2=102;
					int h4=20;
					for (int i=0; i<2; i++) {
						int x2=ret6[0]+3+i*(w2-1);
						int y3=ret6[1]+4+32+h4/2;
						int[] ret2=main.AppData.FillRect2(g, x2, y3, w2, h4
					                                  , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
						                                  , kairo.unity.ui.Graphics.GetColorOfRGB(233, 134, 95)
						                                  );
						int num=2+i;
						int val=0;
						if (num==2) {
							val=data2.bestPara2_;
						}
						if (num==3) {
							val=data2.bestPara3_;
						}
						g.SetColor(main.AppData.COLOR_WHITE);
						if (data2.GetShinsaParam(num)<=0) {
							g.SetRenderMode(0, 128,127);
						}
						apdat_.resCom_.seb[165].DrawFrame(g, x2+2,y3+2, apdat_.resCom_.img,num,-1);
						g.DrawString(data.ChipModel.PARAM_NAME[num], x2+2+18+1 ,y3+2+2);
						if (data2.GetShinsaParam(num)<=0 || val<=0) {
							apdat_.resNum_.seb[20].DrawFrame(g, x2+2+75 ,ret2[1]+(ret2[3]-10)/2, apdat_.resNum_.img, 13, -1);
							apdat_.resNum_.seb[20].DrawFrame(g, x2+2+75-8 ,ret2[1]+(ret2[3]-10)/2, apdat_.resNum_.img, 13, -1);
						}else{
							apdat_.DrawNumImage(g, 6, "", val, "", x2+2+68, y3+2+3, 0, 2);
						}
						g.SetRenderMode(0, 255,0);
					}
				}
				
				g.SetColor(main.AppData.COLOR_BLACK);
				g.DrawString(LT("勝利ﾎﾞｰﾅｽ"), ret6[0]+ret6[2]/2, ret6[1]+76, 2);
				
				kairo.unity.ui.TextLayout.Draw (g, data2.GetExplain(),
				                                ret6[0], ret6[1]+76+15,ret6[2],12,main.AppData.COLOR_BLACK, 0, 2);
			                               
				int y9=ret6[1]+76+15+15;
				int x6=ret6[0]+(ret6[2]-80)/2;
				if (data2.IsHatake()) {
					apdat_.resCom_.seb[166].DrawFrame(g, x6, y9,
					                                                apdat_.resCom_.img, data2.bonusHatakeParamType_, -1);
					g.SetColor(main.AppData.COLOR_BLUE);
					g.DrawString(data.HatakeData.PARAM_NAME[data2.bonusHatakeParamType_], x6+20, y9+2);
					apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, data2.bonusValue_, "", x6+20+40, y9+3, 0, 1);
				}else{
					apdat_.resCom_.seb[165].DrawFrame(g, x6, y9,
					                                                apdat_.resCom_.img, data2.bonusChipParamType_, -1);
					g.SetColor(main.AppData.COLOR_BLUE);
					g.DrawString(data.ChipModel.PARAM_NAME[data2.bonusChipParamType_], x6+20, y9+2);
					apdat_.DrawNumImage(g, 21, main.AppData.NUM_PLUS, data2.bonusValue_, "", x6+20+40, y9+3, 0, 1);
				}
				
			}
			{
				// accm is fixed at 2, so the page indicator and both arrow touch areas are drawn
				// on every page. The arrows bob by loopCounter_%20/5.
				int accm=2;
				if (accm>1) {
					apdat_.DrawVerticalScroll01(g,ret1[WNDRET_BOX_RIGHT]+2,y+54,8,14
					                            ,page_,accm);
					surface.GameView.AddTouch(g, 29, ret1[WNDRET_BOX_RIGHT]+7, y+10-loopCounter_%20/5,
					                          apdat_.resCom_.seb[83], 2, 17, kairo.unity.surface.TouchOption.Create(2).Margin(20,20,20,20));
					surface.GameView.AddTouch(g, 29, ret1[WNDRET_BOX_RIGHT]+7, ret1[WNDRET_BOX_BOTTOM]-10+loopCounter_%20/5,
					                          apdat_.resCom_.seb[83], 3, 19, kairo.unity.surface.TouchOption.Create(2).Margin(20,20,20,20));
				}
				apdat_.DrawTitleBar01(g, ret1[WNDRET_BOX_LEFT]+ret1[WNDRET_BOX_WIDTH]/2, ret1[WNDRET_BOX_TOP]-5, data2.name_);
				
				// The buttons are 参加する and 戻る, or only 閉じる when apdat_.contest_ is set. With no
				// contest set and this contest at state_ 2, the buttons are greyed and the
				// continue skips AddTouch, so they cannot be pressed.
				string[] at={LT("参加する"), LT("戻る")};
				if (apdat_.contest_!=null) {
					at=new string[] { LT("閉じる")};
				}
				int btnW=90;
				int btnH=33;
				int margin=btnW+6;
				int btnX=ret1[WNDRET_BOX_LEFT]+(ret1[WNDRET_BOX_WIDTH]-margin*at.Length+(margin-btnW))/2;
				int btnY=ret1[WNDRET_BOTTOM]-41;
				for (int i=0; i<at.Length; i++) {
					if (apdat_.contest_!=null) {
						apdat_.resInterface_.seb[17].DrawFrame(g, btnX+margin*i,btnY, apdat_.resInterface_.img,0,-1);
						kairo.unity.ui.TextLayout.Draw (g, at[i], btnX+margin*i, btnY, btnW, btnH-3
						                                ,kairo.unity.ui.Graphics.GetColorOfRGB(0,0,0), 1, 34);
					}else{
						if (data2.state_==2) {
							g.SetRenderMode(0, 128,127);
						}
						apdat_.resInterface_.seb[17].DrawFrame(g, btnX+margin*i,btnY, apdat_.resInterface_.img,0,-1);
						kairo.unity.ui.TextLayout.Draw (g, at[i], btnX+margin*i, btnY, btnW, btnH-3
						                                ,kairo.unity.ui.Graphics.GetColorOfRGB(0,0,0), 1, 34);
						if (data2.state_==2) {
							g.SetRenderMode(0, 255,0);
							continue;
						}
					}
					
					surface.GameView.AddTouch(g, 36, btnX+margin*i,btnY,btnW,btnH
					                          ,1<<17 | (100+i)
					                          , kairo.unity.surface.TouchOption.Create().Margin(0,0,0,0));
				}
			}
			return;
		}
		
		// Entry preview for contestData_ around tile value0_, value1_: live counts and parameter
		// values from the town map over the contest area, the past best, the contest comment in a
		// balloon, and two buttons.
		if (type_==67) {
			int[] ret1 = DrawWindow (g, WINDOW_WIDTH, WINDOW_HEIGHT, LT("コンテストに参加しますか？")
			                         , 16, 5, 43, 0);
			data.ContestData data2=contestData_;
			g.SetColor(main.AppData.COLOR_BLACK);
			g.DrawString(data2.name_, ret1[WNDRET_LEFT]+ret1[WNDRET_WIDTH]/2, ret1[WNDRET_TOP]+26, 2);
			int wd=g.StringWidth(data2.name_);
			apdat_.resCom_.seb[125].DrawFrame(g, ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-wd)/2-22, ret1[WNDRET_TOP]+ 26-4,
			 apdat_.resCom_.img,data2.icon_,-1);
			
			int width=208;
			int height=95;
			int x=ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-width)/2;
			int y=ret1[WNDRET_TOP]+ 20 +23;
			int[] ret2=apdat_.DrawBox2UVWH(g, x, y, width, height,0);
			
			game.Map map=apdat_.scene_.GetTownMap();
			int xi=value0_;
			int yi=value1_;
			// A negative range_ means the whole map: origin 0,0 and range 99. Otherwise range is
			// (range_−1)/2, so range_ 5 gives 2 and 3 gives 1; integer division also turns 0 into
			// 0.
			int range=data2.range_;
			if (range<0) {
				xi=0;
				yi=0;
				range=99;
			}else{
				range=(data2.range_-1)/2;
			}

			g.SetColor(main.AppData.COLOR_BLACK);
			g.DrawString(LT("審査対象の情報"), ret2[0]+ret2[2]/2, ret2[1]+4, 2);

			string str = null;
			if (data2.IsHatake()) {
				int kinds=apdat_.GetAroundHatakeSyuruiNum(map, xi,yi, range, data2);
				int count=apdat_.GetAroundHatakeNum(map, xi,yi, range, data2);
				str=kairo.unity.util.StringUtil.Replace(LT("<0>種類　　<1>ﾏｽ")
				                                        ,""+kinds+"\t"+count);
				g.SetColor(main.AppData.COLOR_BLUE);
				g.DrawString(str, ret2[0]+ret2[2]/2, ret2[1]+4+16, 2);
				
				int w2=102;
				int h4=20;
				for (int j=0; j<2; j++) {
					for (int i=0; i<2; i++) {
						int x2=ret2[0]+3+i*(w2-1);
						int y3=ret2[1]+4+32+j*(h4-1);
						int[] ret3=main.AppData.FillRect2(g, x2, y3, w2, h4
						                                  , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
						                                  , kairo.unity.ui.Graphics.GetColorOfRGB(233, 134, 95)
						                                  );
						int num=i+j*2;
						int val=apdat_.GetAroundHatakeParam(num, map, xi,yi, range, data2);
						g.SetColor(main.AppData.COLOR_WHITE);
						if (data2.GetShinsaParam(num)<=0) {
							g.SetRenderMode(0, 128,127);
						}
						apdat_.resCom_.seb[166].DrawFrame(g, x2+2,y3+2, apdat_.resCom_.img,num,-1);
						g.DrawString(data.HatakeData.PARAM_NAME[num], x2+2+18+1,y3+2+2);
						if (data2.GetShinsaParam(num)<=0) {
							apdat_.resNum_.seb[20].DrawFrame(g, x2+2+75 ,ret3[1]+(ret3[3]-10)/2, apdat_.resNum_.img, 13, -1);
							apdat_.resNum_.seb[20].DrawFrame(g, x2+2+75-8 ,ret3[1]+(ret3[3]-10)/2, apdat_.resNum_.img, 13, -1);
						}else{
							apdat_.DrawNumImage(g, 6, "", val, "", x2+2+75 ,y3+2+3, 0, 2);
						}
						g.SetRenderMode(0, 255,0);
					}
				}
			}else{
				int kinds=apdat_.GetAroundBuildingSyuruiNum(map, xi,yi, range);
				int count=apdat_.GetAroundBuildingNum(map, xi,yi, range);
				str=kairo.unity.util.StringUtil.Replace(LT("<0>種類　　<1>ｺ"), ""+kinds+"\t"+count);
				g.SetColor(main.AppData.COLOR_BLUE);
				g.DrawString(str, ret2[0]+ret2[2]/2, ret2[1]+4+16, 2);
				
				int w2=102;
				int h4=20;
				for (int j=0; j<2; j++) {
					// Building contests show parameters 2 and 3 as two centred rows instead of a
					// grid.
					int x2=ret2[0]+(ret2[2]-w2)/2;
					int y3=ret2[1]+4+32+j*(h4-1);
					int[] ret3=main.AppData.FillRect2(g, x2, y3, w2, h4
					                          , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
					                          , kairo.unity.ui.Graphics.GetColorOfRGB(233, 134, 95)
					                          );
					int num=2+j;
					int val=apdat_.GetAroundBuildingParam(num, map, xi,yi, range);
					g.SetColor(main.AppData.COLOR_WHITE);
					if (data2.GetShinsaParam(num)<=0) {
						g.SetRenderMode(0, 128,127);
					}
					apdat_.resCom_.seb[165].DrawFrame(g, x2+2,y3+2, apdat_.resCom_.img,num,-1);
					g.DrawString(data.ChipModel.PARAM_NAME[num], x2+2+18+1,y3+2+2);
					if (data2.GetShinsaParam(num)<=0) {
						apdat_.resNum_.seb[20].DrawFrame(g, x2+2+75 ,ret3[1]+(ret3[3]-10)/2, apdat_.resNum_.img, 13, -1);
						apdat_.resNum_.seb[20].DrawFrame(g, x2+2+75-8 ,ret3[1]+(ret3[3]-10)/2, apdat_.resNum_.img, 13, -1);
						g.SetRenderMode(0, 255,0);
					}else{
						apdat_.DrawNumImage(g, 6, "", val, "", x2+2+75 ,y3+2+3, 0, 2);
					}
					g.SetRenderMode(0, 255,0);
				}
			}
			
			g.SetColor(main.AppData.COLOR_BLACK);
			g.DrawString(LT("過去最高"), ret2[0]+3, ret2[1]+78);
			if (data2.best_==-1) {
				str=LT("記録がありません");
			}else{
				str=kairo.unity.util.StringUtil.Replace(LT("<0>票"), ""+data2.best_);
			}
			g.SetColor(main.AppData.COLOR_BLUE);
			g.DrawString(str, ret2[0]+ret2[2]-20, ret2[1]+78, 4);
			
			// The 186×33 balloon is right-aligned to the box and placed directly beneath it, and
			// seb[95] is drawn at x+9 below it.
			int[] balloon=apdat_.DrawFukidashiEvent(g, ret2[0]+ret2[2]-186
			                                     , y+height,186, 33
			                                     );
			kairo.unity.ui.TextLayout.Draw (g, data2.comment_,
			                                          balloon[0],balloon[1],balloon[2],balloon[3]
			                                          ,main.AppData.COLOR_BLACK, 4, 34);
			apdat_.resCom_.seb[95].DrawFrame(g, x+9, y+height+6+22-2+6
			                         , apdat_.resCom_.img, 0, -1);
			
			string[] at=new string[] {LT("参加する"), LT("取りやめる")};
			int btnW=90;
			int btnH=33;
			int margin=btnW+6;
			int btnX=ret1[WNDRET_BOX_LEFT]+(ret1[WNDRET_BOX_WIDTH]-margin*at.Length+(margin-btnW))/2;
			int btnY=ret1[WNDRET_BOTTOM]-41;
			for (int i=0; i<at.Length; i++) {
				apdat_.resInterface_.seb[17].DrawFrame(g, btnX+margin*i,btnY, apdat_.resInterface_.img,0,-1);
				kairo.unity.ui.TextLayout.Draw (g, at[i], btnX+margin*i, btnY, btnW, btnH-3
				                                ,kairo.unity.ui.Graphics.GetColorOfRGB(0,0,0), 1, 34);
				
				surface.GameView.AddTouch(g, 36, btnX+margin*i,btnY,btnW,btnH
				                          ,1<<17 | (100+i)
				                          , kairo.unity.surface.TouchOption.Create().Margin(0,0,0,0));
			}
			return;
		}
		
		// Judging result for contestData_ at apdat_.contest_'s xi_ and yi_: each judged
		// parameter's area value with the points from contest_.shinsaTensuu_, then a message
		// chosen by value2_ (0 gives the winner's line).
		if (type_==86) {
			int[] ret1 = DrawWindow (g, WINDOW_WIDTH, WINDOW_HEIGHT, LT("審査結果")
			                         , 16, 5, 43, 0);
			data.ContestData data2=contestData_;
			g.SetColor(main.AppData.COLOR_BLACK);
			g.DrawString(data2.name_, ret1[WNDRET_LEFT]+ret1[WNDRET_WIDTH]/2, ret1[WNDRET_TOP]+26, 2);
			int wd=g.StringWidth(data2.name_);
			apdat_.resCom_.seb[125].DrawFrame(g, ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-wd)/2-22, ret1[WNDRET_TOP]+ 26-4,
			 apdat_.resCom_.img,data2.icon_,-1);
			
			int width=208;
			int height=125;
			int x=ret1[WNDRET_LEFT]+(ret1[WNDRET_WIDTH]-width)/2;
			int y=ret1[WNDRET_TOP]+ 20 +23;
			int[] ret2=apdat_.DrawBox2UVWH(g, x, y, width, height,0);
			g.SetColor(main.AppData.COLOR_BLACK);
			g.DrawString(LT("得票数の内訳"), ret2[0]+ret2[2]/2, ret2[1]+4, 2);
			
			game.Map map=apdat_.scene_.GetTownMap();
			int xi=apdat_.contest_.xi_;
			int yi=apdat_.contest_.yi_;
			int range=data2.range_;
			if (range<0) {
				xi=0;
				yi=0;
				range=99;
			}else{
				range=(data2.range_-1)/2;
			}
			
			int w2=102;
			int h4=20;
			// Four label/value row pairs. Farm contests use k as the parameter. Others use
			// parameters 2 and 3 for k 0 and 1, and leave rows 2 and 3 as empty boxes.
			for (int k=0; k<4; k++) {
				int x2=ret2[0]+(ret2[2]-w2*2)/2;
				int y3=ret2[1]+4+16+k*(h4-1);
				int[] label=main.AppData.FillRect2(g, x2, y3, w2, h4
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(233, 134, 95)
				                                  );
				int[] valueBox=main.AppData.FillRect2(g, x2+w2-1, y3, w2, h4
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(241,213,177)
				                                  , kairo.unity.ui.Graphics.GetColorOfRGB(254, 248, 246)
				                                  );
				if (data2.IsHatake()) {
					int num=k;
					g.SetColor(main.AppData.COLOR_WHITE);
					if (data2.GetShinsaParam(num)<=0) {
						g.SetRenderMode(0, 128,127);
					}
					apdat_.resCom_.seb[166].DrawFrame(g, x2+2,y3+2, apdat_.resCom_.img,num,-1);
					g.DrawString(data.HatakeData.PARAM_NAME[num], x2+2+18+1,y3+2+2);
					int val=apdat_.GetAroundHatakeParam(num, map, xi,yi, range, data2);
					if (data2.GetShinsaParam(num)<=0) {
						apdat_.resNum_.seb[20].DrawFrame(g, x2+2+75 ,label[1]+(label[3]-10)/2, apdat_.resNum_.img, 13, -1);
						apdat_.resNum_.seb[20].DrawFrame(g, x2+2+75+8 ,label[1]+(label[3]-10)/2, apdat_.resNum_.img, 13, -1);
					}else{
						apdat_.DrawNumImage(g, 6, "", val, "", x2+2+68+10, y3+2+3, 0, 2);
						g.SetColor(main.AppData.COLOR_BLACK);
						string votes=kairo.unity.util.StringUtil.Replace(LT("<0>票"), ""+apdat_.contest_.shinsaTensuu_[num]);
						kairo.unity.ui.TextLayout.Draw (g, votes, valueBox[0], valueBox[1], valueBox[2], valueBox[3], main.AppData.COLOR_BLUE, 0, 34);
					}
					g.SetRenderMode(0, 255,0);
				}else if (k<2) {
					int num=2+k;
					g.SetColor(main.AppData.COLOR_WHITE);
					if (data2.GetShinsaParam(num)<=0) {
						g.SetRenderMode(0, 128,127);
					}
					apdat_.resCom_.seb[165].DrawFrame(g, x2+2,y3+2, apdat_.resCom_.img,num,-1);
					g.DrawString(data.ChipModel.PARAM_NAME[num], x2+2+18+1,y3+2+2);
					int val=apdat_.GetAroundBuildingParam(num, map, xi,yi, range);
					if (data2.GetShinsaParam(num)<=0) {
						apdat_.resNum_.seb[20].DrawFrame(g, x2+2+75 ,label[1]+(label[3]-10)/2, apdat_.resNum_.img, 13, -1);
						apdat_.resNum_.seb[20].DrawFrame(g, x2+2+75-8 ,label[1]+(label[3]-10)/2, apdat_.resNum_.img, 13, -1);
					}else{
						apdat_.DrawNumImage(g, 6, "", val, "", x2+2+68+10, y3+2+3, 0, 2);
						g.SetColor(main.AppData.COLOR_BLUE);
						string votes=kairo.unity.util.StringUtil.Replace(LT("<0>票"), ""+apdat_.contest_.shinsaTensuu_[num]);
						kairo.unity.ui.TextLayout.Draw (g, votes, valueBox[0], valueBox[1], valueBox[2], valueBox[3], main.AppData.COLOR_BLUE, 0, 34);
					}
					g.SetRenderMode(0, 255,0);
				}
			}
			
			string msg;
			if (value2_==0) {
				msg=LT("優勝おめでとうございます！！");
			}else{
				msg=LT("<co=255,0,0>また挑戦しましょう。</co>");
			}
			kairo.unity.ui.TextLayout.Draw (g, msg, ret2[0]+13, ret2[1]+ret2[3]-26, ret2[2]-13, 24, main.AppData.COLOR_BLACK, 1, 34);
			
			string[] at=new string[] {LT("閉じる")};
			int btnW=90;
			int btnH=33;
			int margin=btnW+6;
			int btnX=ret1[WNDRET_BOX_LEFT]+(ret1[WNDRET_BOX_WIDTH]-margin*at.Length+(margin-btnW))/2;
			int btnY=ret1[WNDRET_BOTTOM]-41;
			for (int i=0; i<at.Length; i++) {
				apdat_.resInterface_.seb[17].DrawFrame(g, btnX+margin*i,btnY, apdat_.resInterface_.img,0,-1);
				kairo.unity.ui.TextLayout.Draw (g, at[i], btnX+margin*i, btnY, btnW, btnH-3
				                                ,kairo.unity.ui.Graphics.GetColorOfRGB(0,0,0), 1, 34);
				
				surface.GameView.AddTouch(g, 36, btnX+margin*i,btnY,btnW,btnH
				                          ,1<<17 | (100+i)
				                          , kairo.unity.surface.TouchOption.Create().Margin(0,0,0,0));
			}
			return;
		}
		
		// Staged result screen driven by step_ and frame_. At step_ 0 it fades in from black; at
		// step_ 3 it uncovers each entrant's vote count digit by digit; from step_ 4 the entrant
		// at value2_ celebrates under a crown while the others hold the last frame of motion 81 or
		// 82. When value2_ is 0 a logo also grows. textLay_ and a marker (once frame2_ is above 0)
		// fill the bottom panel.
		if (type_==TYPE_CONTEST_RESULT) {
			int eventId=eventIds_[0];
			int frameH=resEvents_[eventId].seb[5].GetSprite(0,0)[5];
			int topY=0;
			int bottomY=0;
			// Landscape: the frame is centred in the game height and the bottom pieces sit at the
			// screen bottom. Portrait: the frame is centred in the space below the top bar and the
			// bottom pieces sit directly beneath it.
			if (view_.GetGameWidth()>view_.GetGameHeight()) {
				topY=(view_.GetGameHeight()-frameH)/2;
				bottomY=view_.GetGameHeight();
			}else{
				topY=(view_.GetGameHeight()-frameH-apdat_.GetTopBarHeight())/2+apdat_.GetTopBarHeight();
				bottomY=topY+frameH;
			}
			resEvents_[eventId].seb[5].DrawFrame(g, view_.GetGameWidth()/2, topY, resEvents_[eventId].img, 0, 0);
			resEvents_[eventId].seb[5].DrawFrame(g, view_.GetGameWidth()/2, bottomY, resEvents_[eventId].img, 0, 2);
			
			data.ContestData data2=apdat_.contest_.data_;
			int[] spr=resEvents_[eventId].seb[5].GetSprite(0,1);
			int nameX=view_.GetGameWidth()/2+spr[6];
			int nameY=topY+spr[7];
			kairo.unity.ui.TextLayout.Draw (g, data2.name_, nameX, nameY, spr[4], spr[5], main.AppData.COLOR_BLACK, 0, 34);
			
			int winnerX=0;
			int winnerY=0;
			// ary1_ holds game.Human entrants placed by x_ in a 240-wide space, centred by
			// (width−240)/2. Entrants with x_ above 120 use the second motion of each pair: 18, 50
			// and 82 instead of 17, 49 and 81.
			for (int i=0; i<ary1_.Size(); i++) {
				game.Human hm=(game.Human)ary1_.ElementAt(i);
				int motion=17;
				if (hm.x_>120) {
					motion=18;
				}
				int dir=-1;
				int frm=0;
				if (step_>=4) {
					if (i==value2_) {
						dir=0;
						motion=49;
						if (hm.x_>120) {
							motion=50;
						}
						frm=frame_%apdat_.resBody_.seb[motion].GetMaxFrame();
					}else{
						motion=81;
						if (hm.x_>120) {
							motion=82;
						}
						frm=apdat_.resBody_.seb[motion].GetMaxFrame()-1;
					}
				}else{
					frm=frame_%apdat_.resBody_.seb[motion].GetMaxFrame();
				}
				int hx=(view_.GetGameWidth()-240)/2+(int)hm.x_;
				// seb[11] is drawn with last argument 0 before the winner and last argument 1
				// after, so the winner's figure sits between the two draws.
				if (step_>=4 && i==value2_) {
					resEvents_[eventId].seb[11].DrawFrame(g, hx, topY+hm.y_, resEvents_[eventId].img, 0, 0);
				}
				hm.Draw(g, hx, topY+hm.y_, motion, frm, dir, null);
				
				// numX is offset by half of the winner's digit count times one digit width, and
				// every entrant's count uses that same offset.
				int digits=main.AppData.GetFig(list1_[value2_]);
				int digitW=apdat_.resNum_.seb[0].GetBoundingRect(0)[2];
				int numX=hx+digits*digitW/2;
				int numY=topY+(int)hm.y_-32;
				// seb[36] is advanced and drawn only over entrant 0, bobbing one pixel every 10
				// update_ ticks.
				if (i==0) {
					apdat_.resCom_.seb[36].Frame();
					apdat_.resCom_.seb[36].Draw(g, hx, topY+(int)hm.y_-38+update_/10%2, apdat_.resCom_.img, -1);
				}
				// 得票数を一桁ずつ確定させていく
				if (step_==3) {
					// shown = (frame_−20)/20 is the number of fixed digits, counted from the
					// right. low is those digits of list1_, padded with zeros when it has fewer;
					// high is list2_ with the same digits removed, drawn to their left. Example:
					// list1_ 305 at frame_ 60 gives shown 2, pow 100, low 5 (drawn, then one 0),
					// and high list2_/100. t is 0, so digit 0 (5/10) pops from scale 200 to 100
					// over 10 frames.
					int figs=main.AppData.GetFig(list1_[i]);
					int shown=(frame_-20)/20;
					int t=frame_-20-shown*20;
					if (shown>0) {
						int pow=1;
						for (int k=0; k<shown; k++) {
							pow*=10;
						}
						int low=list1_[i]%pow;
						int high=list2_[i]/pow;
						int nx=numX;
						nx=apdat_.DrawNumImage(g, 0, "", low, "", nx, numY, 0, 36);
						if (shown<digits && main.AppData.GetFig(low)<shown) {
							for (int k=main.AppData.GetFig(low); k<shown; k++) {
								nx=apdat_.DrawNumImage(g, 0, "", 0, "", nx, numY, 0, 36);
							}
						}
						if (shown<digits) {
							apdat_.DrawNumImage(g, 0, "", high, "", nx, numY, 0, 36);
						}
						if (t>=0 && t<10 && shown<=figs) {
							int digit=low/(pow/10);
							int dx=numX-shown*digitW+digitW/2;
							int scale=kairo.unity.graph.Graph.Easing(200, 100, 10, t, 0);
							apdat_.DrawNumImageScale(g, 0, "", digit, "", dx, numY, 0, 34, scale);
						}
					}else{
						// While frame_ is below 40, shown is 0 and only list2_ is drawn.
						apdat_.DrawNumImage(g, 0, "", list2_[i], "", numX, numY, 0, 36);
					}
				}else if (step_>3) {
					if (i==value2_) {
						apdat_.DrawNumImage(g, 0, "", list1_[i], "", numX, numY, 0, 68);
					}else{
						apdat_.DrawNumImage(g, 0, "", list1_[i], "", numX, numY, 0, 36);
					}
				}
				if (i==value2_) {
					winnerX=hx;
					winnerY=(int)hm.y_;
				}
				if (step_>=4 && i==value2_) {
					resEvents_[eventId].seb[11].DrawFrame(g, hx, topY+hm.y_, resEvents_[eventId].img, 0, 1);
				}
			}
			// The crown seb[2] plays once from frame_ and then holds its last frame; after step_ 4
			// it shows the last frame directly. It sits 49 pixels above the winner.
			if (step_>=4) {
				int crownFrm=main.AppData.ClampMax(frame_, resEvents_[eventId].seb[2].GetMaxFrame()-1);
				if (step_>4) {
					crownFrm=resEvents_[eventId].seb[2].GetMaxFrame()-1;
				}
				resEvents_[eventId].seb[2].DrawFrame(g, winnerX, topY+winnerY-49, resEvents_[eventId].img, crownFrm, -1);
				// The logo width eases from 0 to the full seb[4] width over the 20 frames after
				// the crown ends (t is fixed at 20 after step_ 4). x shifts by half the missing
				// width, so a full width of 100 at a current width of 40 gives VIEW_W/2 + 30.
				if (value2_==0) {
					if (frame_>=resEvents_[eventId].seb[2].GetMaxFrame() || step_>4) {
						int t=frame_-resEvents_[eventId].seb[2].GetMaxFrame();
						if (step_>4) {
							t=20;
						}
						int logoW=kairo.unity.graph.Graph.Easing(0, resEvents_[eventId].seb[4].GetBoundingRect()[2], 20, t, 80);
						int logoX=VIEW_W/2+(resEvents_[eventId].seb[4].GetBoundingRect()[2]-logoW)/2;
						apdat_.DrawSebScale(g, logoX, topY+42, resEvents_[eventId].seb[4], 0, logoW, -1);
					}
				}
			}
			// At step_ 0 a black rectangle over the frame fades from alpha 255 to 0 over 10
			// frames.
			if (step_==0) {
				int alpha=kairo.unity.graph.Graph.Easing(255, 0, 10, frame_, 0);
				g.SetRenderMode(1, alpha, 255-alpha);
				g.SetColor(main.AppData.COLOR_BLACK);
				g.FillRect((view_.GetGameWidth()-240)/2, topY, WINDOW_WIDTH, frameH);
				g.SetRenderMode(0, 255, 0);
			}
			// Border pieces 3–8 of seb[5] are drawn last so they cover the figures, and a negative
			// topY is clamped to 0 for the top pieces.
			resEvents_[eventId].seb[5].DrawFrame(g, view_.GetGameWidth()/2, (topY<0?0:topY), resEvents_[eventId].img, 0, 3);
			resEvents_[eventId].seb[5].DrawFrame(g, 0, (topY<0?0:topY), resEvents_[eventId].img, 0, 4);
			resEvents_[eventId].seb[5].DrawFrame(g, view_.GetGameWidth(), (topY<0?0:topY), resEvents_[eventId].img, 0, 5);
			resEvents_[eventId].seb[5].DrawFrame(g, 0, bottomY, resEvents_[eventId].img, 0, 6);
			resEvents_[eventId].seb[5].DrawFrame(g, view_.GetGameWidth(), bottomY, resEvents_[eventId].img, 0, 7);
			resEvents_[eventId].seb[5].DrawFrame(g, view_.GetGameWidth()/2, bottomY, resEvents_[eventId].img, 0, 8);
			// Sprite part 9 gives the message area: offsets [6] and [7] from the centre and the
			// bottom, and size [4] and [5].
			spr=resEvents_[eventId].seb[5].GetSprite(0,9);
			int textX=view_.GetGameWidth()/2+spr[6];
			int textY=bottomY+spr[7];
			if (textLay_!=null) {
				textLay_.Draw(g, textX, textY);
			}
			if (frame2_>0) {
				apdat_.resCom_.seb[8].Draw(g, textX+spr[4]-10, textY+spr[5]-3, apdat_.resCom_.img, -1);
			}
			surface.GameView.AddTouch(2);
			return;
		}

		// Any type_ not handled above falls through to _draw3.
		_draw3(g);
	}
}
}
