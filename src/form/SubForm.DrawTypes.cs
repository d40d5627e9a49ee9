/*
 * Draws one frame of the sub-form and picks the layout from type_. The layouts are: message
 * dialogs with buttons; the main menu overlay; menus whose boxes grow open and shrink shut for the
 * shop, info, records, resident and outfit screens; talk and event windows; the settings and
 * manual windows; a paged text window; and the scrollable build grid. Type 8 draws nothing, and
 * any other type goes to _draw2. Each branch paints through the Graphics it receives and registers
 * its hit areas with surface.GameView.AddTouch in the same pass, so touch regions always match
 * what was drawn this frame. The menu branches share three fields: frame_ drives the opening
 * animation, frame2_ drives the closing one, and selectMenu_ names the entry that stays visible
 * while the rest shrink. States such as locked, new or guided are read fresh from apdat_ on every
 * call rather than kept on the form.
 */
using System;
using kairo.unity.ui;
using kairo.unity.surface;
using kairo.unity.graph;
using main;
using data;

#pragma warning disable 0219

namespace form
{
    public partial class SubForm : MyFormBase
    {
        /// <summary>
        /// Renders the form for the current type_ and rebuilds its touch areas. It returns early,
        /// with neither drawing nor touches, while the form is hidden or waiting, and for a
        /// non-type-2 menu that is not active.
        /// </summary>
        private void _draw(Graphics g)
        {
            bool a = false;
            if (apdat_.save_ != null)
            {
                a = (apdat_.save_.ints[10] != 0);
            }
            // A set untilActiveHide_ or a positive wait_ skips the whole frame, including touch
            // registration, so nothing on the form can be tapped during that time.
            if (untilActiveHide_ || wait_ > 0)
            {
                return;
            }
            // Menu-style forms draw only while active. Type 2 is exempt and keeps drawing and
            // registering touches even when another form is active.
            if (IsMenu() && (type_ != 2 && !Active()))
            {
                return;
            }
            Font b = g.GetFont(null);
            // Types 1, 6 and 9 share one centered message window built from resInterface_ sprite
            // set 45, with an optional row of buttons under its text.
            if (type_ == 1 || type_ == 6 ||
                type_ == 9)
            {
                // Bounding-rect entry 3 is used as the window height to center it vertically.
                // Horizontally the frame is drawn at VIEW_W / 2, so its x position is half the
                // view width.
                int c = apdat_.resInterface_.seb[45].GetBoundingRect()[3];
                int d = apdat_.resInterface_.seb[45].GetBoundingRect()[2];
                apdat_.resInterface_.seb[45].DrawFrame(g, VIEW_W / 2, (VIEW_H - c) / 2, apdat_.resInterface_.img, 0, -1);
                // Part 1 of frame 0 describes the text area. Entries 6 and 7 are added to the
                // window position as offsets, and entries 4 and 5 serve as width and height. The
                // same convention is used by the other windows in this method.
                int[] e = apdat_.resInterface_.seb[45].GetSprite(0, 0);
                e = apdat_.resInterface_.seb[45].GetSprite(0, 1);
                int j = VIEW_W / 2 + e[6];
                int k = (VIEW_H - c) / 2 + e[7];
                int m = e[4];
                int n = e[5];
                apdat_.DrawBox2UVWH(g, j, k, m, n, 0);
                TextLayout.Draw(g, text_, j, k, m,
                    n, Graphics.GetColorOfRGB(37, 35, 54), 6, 34);
                // Type 6 shows its buttons only once saveState_ equals 2; types 1 and 9 always
                // show them.
                if (type_ != 6 || saveState_ == 2)
                {
                    // Buttons are 90 by 33 with a 6-pixel gap, so q = 96 is the pitch, and the row
                    // is centered in the text area. For two buttons in a 200-wide area, r = j +
                    // (200 - 192 + 6) / 2 = j + 7, so the buttons start at j + 7 and j + 103.
                    int o = 90;
                    int p = 33;
                    int q = o + 6;
                    int r = j + (m - q * selectButtons_.Length + (q - o)) / 2;
                    // The button row starts 5 pixels below the bottom of the text area.
                    int s = k + n + 5;
                    for (int t = 0; t < selectButtons_.Length; t++)
                    {
                        apdat_.resInterface_.seb[17].DrawFrame(g, r + q * t, s, apdat_.resInterface_.img, 0, -1);
                        // Labels are laid out 3 pixels shorter than the button so they sit on the
                        // face of the frame, drawn in black with alignment 34.
                        TextLayout.Draw(g, selectButtons_[t], r + q * t, s, o, p - 3,
                            Graphics.GetColorOfRGB(0, 0, 0), 1, 34);
                        // Each button reports 131072 | t, which carries the button index t in the
                        // low bits. The zero margin keeps the hit area to the drawn 90 by 33
                        // rectangle.
                        surface.GameView.AddTouch(g, 36, r + q * t, s, o, p, 131072 | t, TouchOption.Create().Margin(0, 0, 0, 0));
                    }
                }
            }
            else if (type_ == 2)
            {
                // Type 2 draws the menu through DrawMenu(g, 1). It then adds two banners, both
                // skipped when GameDefines.ISForShenHe is set, plus a labelled list-row button
                // near the top right.
                DrawMenu(g, 1);
                if (!GameDefines.ISForShenHe)
                {
                    // The top-left banner is drawn at the origin, and its touch takes its width
                    // and height from bounding-rect entries 2 and 3, reporting 786532.
                    int u = apdat_.resInterface_.seb[36].GetBoundingRect()[2];
                    int v = apdat_.resInterface_.seb[36].GetBoundingRect()[3];
                    apdat_.resInterface_.seb[36].DrawFrame(g, 0.0f, 0.0f, apdat_.resInterface_.img, 0, -1);
                    surface.GameView.AddTouch(g, 32, 0, 0, u, v, 786532);
                }
                bool w = true;
                if (w && !GameDefines.ISForShenHe)
                {
                    // The lower banner is centered horizontally with its top 36 pixels above the
                    // bottom edge. Its two text lines sit 4 and 16 pixels below that top, and the
                    // banner reports 786533 when tapped.
                    int x = apdat_.resInterface_.seb[37].GetBoundingRect()[2] * 1;
                    int y = apdat_.resInterface_.seb[37].GetBoundingRect()[3] * 1;
                    int ad = (VIEW_W - x) / 2;
                    apdat_.DrawSebScale2(g, ad, VIEW_H - 36, apdat_.resInterface_.seb[37], 0, 100, null, null, null);
                    g.SetColor(AppData.COLOR_WHITE);
                    // PushFont and PopFont bracket the two small lines so the smaller size does
                    // not carry over into later drawing.
                    g.PushFont(10);
                    g.DrawStringBold(LT("ｶｲﾛ最新情報"), VIEW_W / 2, VIEW_H - 36 + 4, AppData.COLOR_BLACK, 2);
                    g.DrawStringBold(LT("コチラ"), VIEW_W / 2, VIEW_H - 36 + 4 + 12, AppData.COLOR_BLACK, 2);
                    g.PopFont();
                    surface.GameView.AddTouch(g, 32, ad, VIEW_H - 36, x, y, 786533);
                }
                // DrawListRow returns the drawn rectangle as x, y, width, height. The label reuses
                // it raised 3 pixels, and the touch reuses it unchanged, reporting 786534.
                int[] z = apdat_.DrawListRow(g, view_.GetGameWidth() - 60, 1, 60, false);
                string ad2 = LT("撮影");
                g.SetColor(AppData.COLOR_BLACK);
                TextLayout.Draw(g, ad2, z[0], z[1] - 3, z[2], z[3], AppData.COLOR_BLACK, 0, 34);
                surface.GameView.AddTouch(g, 36, z[0], z[1], z[2], z[3], 786534, TouchOption.Create(4).Margin(0, 0, 0, 0));
            }
            else if (type_ == 63)
            {
                // Type 63 lists the menus_ entries in one column of 77 by 25 boxes with a 1-pixel
                // gap, so cm = 26 is the row pitch.
                int ar = 77;
                int @as = 25;
                int bi = 1;
                int by = menus_.Length;
                int ch = ar;
                int cm = @as + 1;
                // cv and cw combine the centered position of resInterface_ sprite 45 with its
                // bounding-rect entries 0 and 1. Items start 59 pixels lower (24 + 14 + 21), plus
                // 47 more in portrait, where VIEW_W is smaller than VIEW_H.
                int cs = apdat_.resInterface_.seb[45].GetBoundingRect()[3];
                int cv = view_.GetGameWidth() / 2 + apdat_.resInterface_.seb[45].GetBoundingRect()[0];
                int cw = (view_.GetGameHeight() - cs) / 2 + apdat_.resInterface_.seb[45].GetBoundingRect()[1];
                int cx = cw + 24 + 14 + 21;
                if (VIEW_W < VIEW_H)
                {
                    cx += 47;
                }
                for (int cy = 0; cy < by; cy++)
                {
                    // With bi = 1, the column db is always 0 and the row dg equals the item index.
                    // For example, item 2 lands at y = cx + 2 * 26 = cx + 52, and every item sits
                    // 150 pixels right of cv.
                    int db = cy % bi;
                    int dg = cy / bi;
                    if (bi == 1)
                    {
                        dg = cy;
                    }
                    int dh = cv + 150 + db * ch;
                    int @do = cx + dg * cm;
                    // Each box grows from 1 toward its full size as frame_ advances. While frame2_
                    // is positive, every entry except selectMenu_ eases back toward 0 and is
                    // skipped once its width is 0 or less, leaving only the chosen item.
                    int dr = Graph.Easing(1, ar, 3, frame_, 80);
                    int dw = Graph.Easing(1, @as, 3, frame_, 80);
                    if (frame2_ > 0 && cy != selectMenu_)
                    {
                        dr = Graph.Easing(ar, 0, 5, frame2_, 80);
                        dw = Graph.Easing(@as, 0, 5, frame2_, 80);
                        if (dr <= 0)
                        {
                            continue;
                        }
                    }
                    // FillRect3 returns the rectangle it drew. The next four fills add a lighter
                    // inner line along the bottom and right edges, then a dark 1-pixel line just
                    // outside the right and bottom edges.
                    int[] dx = AppData.FillRect3(g, dh, @do, dr, dw, Graphics.GetColorOfRGB(186, 109, 8), Graphics.GetColorOfRGB(255, 236, 211), Graphics.GetColorOfRGB(255, 225, 174));
                    g.SetColor(237, 154, 46);
                    g.FillRect(dx[0] + 1, dx[1] + dx[3] - 2, dx[2] - 2, 1f);
                    g.FillRect(dx[0] + dx[2] - 2, dx[1] + 1, 1f, dx[3] - 2);
                    g.SetColor(83, 58, 25);
                    g.FillRect(dx[0] + dx[2], dx[1] + 1, 1f, dx[3]);
                    g.FillRect(dx[0] + 1, dx[1] + dx[3], dx[2], 1f);
                    // menus_[cy][0] indexes MENU_STR for the label. The label is clipped to the
                    // box so it cannot spill outside while the box is still growing.
                    string hi = MENU_STR[menus_[cy][0]];
                    g.ClipRect(dx[0], dx[1], dx[2], dx[3], true);
                    int id = 0;
                    int @if = AppData.COLOR_BLACK;
                    // The entry at select_ is drawn in black and raised 1 pixel; every other entry
                    // is dark gray.
                    if (cy == select_)
                    {
                        id = -1;
                    }
                    if (cy != select_)
                    {
                        @if = AppData.COLOR_DARK_GRAY;
                    }
                    AppData.DrawStringShadow(g, hi, dh + ar / 2, @do + @as / 2 + id, @if, AppData.COLOR_WHITE, 34);
                    g.PopClip();
                    // The cursor and touch areas appear only from frame_ 5 onward. Touches are
                    // also registered only while selectMenu_ is -1, so entries stop reacting once
                    // one has been chosen.
                    if (frame_ >= 5)
                    {
                        if (cy == select_)
                        {
                            apdat_.resCom_.seb[1].Draw(g, dh, @do + @as / 2, apdat_.resCom_.img, -1);
                        }
                        if (selectMenu_ == -1)
                        {
                            surface.GameView.AddTouch(g, 32, dx[0], dx[1], dx[2], dx[3], 131072 | cy);
                        }
                    }
                }
                surface.GameView.AddTouch(4, 22, TouchOption.Create(2));
            }
            else if (type_ == TYPE_SHOP_MENU)
            {
                apdat_.DrawZaikoNum3(g, (VIEW_W - 240) / 2, 0, 240, update_, true);
                int @in = 160;
                int io = 48;
                string[] ip = new string[] { LT("建築する"), LT("アイテムショップ"), LT("ふれあいショップ") };
                int @is = 1;
                int lc = ip.Length;
                int lf = @in + 10;
                int lo = io + 4;
                for (int lp = 0; lp < ip.Length; lp++)
                {
                    int lt = lp % @is;
                    int mc = lp / @is;
                    if (@is == 1)
                    {
                        mc = lp;
                    }
                    // With @is = 1, x reduces to (VIEW_W - 160) / 2, which is 40 on a 240-wide
                    // view. The stack is 3 * 52 - 4 = 152 pixels tall, so at VIEW_H = 320 the rows
                    // start at 84, 136 and 188. Portrait views shorter than 320 shift the stack up
                    // by 10.
                    int ms = (VIEW_W - lf * @is + (lf - @in)) / 2 + lt * lf;
                    int no = (VIEW_H - lo * lc + (lo - io)) / 2 + mc * lo + (VIEW_W < VIEW_H && VIEW_H < 320 ? -10 : 0);
                    // The shop menu uses the same open and close easing as type 63, with 5 instead
                    // of 3 as the third argument. Entries other than selectMenu_ vanish once their
                    // width is 0 or less.
                    int on = Graph.Easing(1, @in, 5, frame_, 80);
                    int @or = Graph.Easing(1, io, 5, frame_, 80);
                    if (frame2_ > 0 && lp != selectMenu_)
                    {
                        on = Graph.Easing(@in, 0, 5, frame2_, 80);
                        @or = Graph.Easing(io, 0, 5, frame2_, 80);
                        if (on <= 0)
                        {
                            continue;
                        }
                    }
                    // DrawMenuBox returns the rectangle actually drawn at the animated size.
                    // Clipping, badges, arrows and touches use that rectangle, while text and
                    // icons use the full-size origin ms, no.
                    int[] os = DrawMenuBox(g, ms, no, on, @or);
                    // pb marks the entry as unlocked, pc turns on the blinking new badge and pd
                    // turns on the guide arrow. All three are rebuilt on every call from apdat_.
                    bool pb = true;
                    bool pc = false;
                    bool pd = false;
                    string pe = ip[lp];
                    // Entry 0 counts as new when any chip model with state_ 1 has new_ set. Its
                    // guide arrow shows when any of yuudouTextData_ 0, 3, 12, 5, 16 or 17 is in
                    // state 1.
                    if (lp == 0)
                    {
                        for (int pf = 0; pf < apdat_.chipModels_.Length; pf++)
                        {
                            if (apdat_.chipModels_[pf] == null || apdat_.chipModels_[pf].state_ != 1)
                            {
                                continue;
                            }
                            if (apdat_.chipModels_[pf].new_)
                            {
                                pc = true;
                                break;
                            }
                        }
                        if (apdat_.yuudouTextData_[0].state_ == 1)
                        {
                            pd = true;
                        }
                        if (apdat_.yuudouTextData_[3].state_ == 1)
                        {
                            pd = true;
                        }
                        if (apdat_.yuudouTextData_[12].state_ == 1)
                        {
                            pd = true;
                        }
                        if (apdat_.yuudouTextData_[5].state_ == 1)
                        {
                            pd = true;
                        }
                        if (apdat_.yuudouTextData_[16].state_ == 1)
                        {
                            pd = true;
                        }
                        if (apdat_.yuudouTextData_[17].state_ == 1)
                        {
                            pd = true;
                        }
                    }
                    else if (lp == 1)
                    {
                        // Entry 1 counts as new when an item with purchase_ set also has
                        // purchaseNew_. It stays locked until CheckAlreadyEvent(21) is true, and
                        // yuudouTextData_[8] drives its arrow.
                        for (int pg = 0; pg < apdat_.itemData_.Length; pg++)
                        {
                            if (apdat_.itemData_[pg] == null)
                            {
                                continue;
                            }
                            if (!apdat_.itemData_[pg].purchase_)
                            {
                                continue;
                            }
                            if (apdat_.itemData_[pg].purchaseNew_)
                            {
                                pc = true;
                                break;
                            }
                        }
                        if (!apdat_.CheckAlreadyEvent(21))
                        {
                            pb = false;
                        }
                        if (apdat_.yuudouTextData_[8].state_ == 1)
                        {
                            pd = true;
                        }
                    }
                    else if (lp == 2)
                    {
                        // Entry 2 follows the same pattern using zissekiShopData_ entries in state
                        // 1, event 28 for unlocking, and yuudouTextData_[7] for the arrow.
                        for (int ph = 0; ph < apdat_.zissekiShopData_.Length; ph++)
                        {
                            if (apdat_.zissekiShopData_[ph] == null || apdat_.zissekiShopData_[ph].state_ != 1)
                            {
                                continue;
                            }
                            if (apdat_.zissekiShopData_[ph].new_)
                            {
                                pc = true;
                                break;
                            }
                        }
                        if (!apdat_.CheckAlreadyEvent(28))
                        {
                            pb = false;
                        }
                        if (apdat_.yuudouTextData_[7].state_ == 1)
                        {
                            pd = true;
                        }
                    }
                    g.ClipRect(os[0], os[1], os[2], os[3], true);
                    // A locked entry clears both flags and shows the placeholder label beside
                    // resCom_ sprite 99. In Japanese the text is laid out in the space right of
                    // the icon (from ms + 56, width 104) with alignment 33. Other languages center
                    // it over the full 160 width.
                    if (!pb)
                    {
                        pd = false;
                        pc = false;
                        pe = LT("？？？？？");
                        apdat_.resCom_.seb[99].DrawFrame(g, ms + 36, no + 12, apdat_.resCom_.img, 0, -1);
                        if (kairo.unity.util.Language.Japanese())
                        {
                            TextLayout.Draw(g, pe, ms + 36 + 20, no + 2, @in - 36 - 20,
                                (io - 4), AppData.COLOR_BLACK, 0, 33);
                        }
                        else
                        {
                            TextLayout.Draw(g, pe, ms, no + 2, @in,
                                (io - 4), AppData.COLOR_BLACK, 0, 34);
                        }
                    }
                    else
                    {
                        TextLayout.Draw(g, pe, ms + 2, no + 2, @in - 4,
                            (io - 4), AppData.COLOR_BLACK, 0, 34);
                        // Unlocked entries get an icon near the lower left. Entry 0 uses the first
                        // resident, and entries 1 and 2 use frames 0 and 27 of resCom_ sprite 57.
                        if (lp == 0)
                        {
                            apdat_.GetFirstResident().Draw(g, ms + 16, no + io - 12, 105, 0, null);
                        }
                        else if (lp == 1)
                        {
                            apdat_.resCom_.seb[57].DrawFrame(g, ms + 16, no + io - 12, apdat_.resCom_.img, 0, -1);
                        }
                        else if (lp == 2)
                        {
                            apdat_.resCom_.seb[57].DrawFrame(g, ms + 16,
                                (no + io - 12), apdat_.resCom_.img, 27, -1);
                        }
                    }
                    // loopCounter_ / 10 % 2 switches between badge frames 0 and 1 every 10 counts,
                    // which makes the new badge blink.
                    if (pc)
                    {
                        apdat_.resCom_.seb[45].DrawFrame(g, os[0] + 1,
                        (os[1] + 1), apdat_.resCom_.img, loopCounter_ / 10 % 2, -1);
                    }
                    g.PopClip();
                    // The guide arrow is drawn after the clip is popped, at the right edge of the
                    // box, so any part of it past that edge is not cut off.
                    if (frame_ >= 5 && pd)
                    {
                        apdat_.resCom_.seb[0].Draw(g, os[0] + os[2],
                            (os[1] + os[3] / 2), apdat_.resCom_.img, -1);
                    }
                    // Locked entries never get a touch area, and no entry gets one before frame_ 5
                    // or after a choice has been made.
                    if (frame_ >= 5 && pb && selectMenu_ == -1)
                    {
                        surface.GameView.AddTouch(g, 32, os[0], os[1], os[2], os[3], 131072 | lp);
                    }
                }
                // The lower banner appears only when save_.ints[0] is positive, more than 5
                // animals exist, save_.ints[51] is 0 and ISForShenHe is off.
                if (apdat_.save_.ints[0] > 0 && apdat_.GetAnimalNum() > 5 && apdat_.save_.ints[51] == 0 && !GameDefines.ISForShenHe)
                {
                    // The banner is 161 by 30 and centered. Its top is at VIEW_H - 32 in landscape
                    // and VIEW_H - 70 in portrait.
                    int pi = 161;
                    int pj = 30;
                    int pk = VIEW_H - pj - 2;
                    if (VIEW_W < VIEW_H)
                    {
                        pk = VIEW_H - pj - 42 + 2;
                    }
                    int[] pl = AppData.FillRect2(g, (VIEW_W - pi) / 2 + 1, pk, pi, pj, AppData.COLOR_BLACK, Graphics.GetColorOfRGB(0x64, 0xBC, 0xFF));
                    // PushImageClip keeps the scenery inside a 1-pixel border. It is balanced by
                    // the PopImageClip at the end of the block, after the touch (786433) has been
                    // registered.
                    g.PushImageClip(pl[0] + 1, pl[1] + 1, pl[2] - 2, pl[3] - 2);

                    apdat_.DrawChipModel(g, apdat_.chipModels_[22], pl[0] - 4, pl[1] + pl[3] - 20, false, 3);
                    for (int pm = 0; pm < 3; pm++)
                    {
                        // characters_ 300 to 302 are looked up only for their oyako_ index. The
                        // character at that index is what gets drawn, stepping 12 pixels to the
                        // right each time.
                        Character pn = apdat_.characters_[300 + pm];
                        Character po = apdat_.characters_[pn.oyako_];
                        po.Draw(g, pl[0] + 4 + 12 * pm, pl[1] + pl[3], 9, 0);
                    }
                    VehicleData pp = apdat_.vehicleData_[1];
                    VehicleData pq = apdat_.vehicleData_[2];
                    // Each vehicle is drawn in two passes, parts 0 and 1 of frame 0, from
                    // resVehicle_ sprite seb_ + 2 of its VehicleData. The second vehicle sits 12
                    // pixels right of the first.
                    apdat_.resVehicle_.seb[pp.seb_ + 2].DrawFrame(g, pl[0] + pl[2] - 24, pl[1] + pl[3],
                        apdat_.resVehicle_.img, 0, 0);
                    apdat_.resVehicle_.seb[pp.seb_ + 2].DrawFrame(g, pl[0] + pl[2] - 24, pl[1] + pl[3],
                        apdat_.resVehicle_.img, 0, 1);
                    apdat_.resVehicle_.seb[pq.seb_ + 2].DrawFrame(g, pl[0] + pl[2] - 24 + 12, pl[1] + pl[3],
                        apdat_.resVehicle_.img, 0, 0);
                    apdat_.resVehicle_.seb[pq.seb_ + 2].DrawFrame(g, pl[0] + pl[2] - 24 + 12, pl[1] + pl[3],
                        apdat_.resVehicle_.img, 0, 1);
                    string pr = LT("ｶｲﾛｸﾗﾌﾞをｲﾝｽﾄｰﾙして\nﾌﾟﾚｾﾞﾝﾄGET!!");
                    AppData.DrawTextLayoutShadow(g, pr, pl[0] + 1, pl[1] + 1, pl[2] - 2, pl[3] - 2, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 1, 34, 9);
                    surface.GameView.AddTouch(g, 32, pl[0], pl[1], pl[2], pl[3], 786433);
                    g.PopImageClip();
                }
            }
            else if (type_ == TYPE_INFO_MENU)
            {
                apdat_.DrawZaikoNum3(g, (VIEW_W - 240) / 2, 0, 240, update_, true);
                int ps = 114;
                int pt = 48;
                string[] pu = new string[] { LT("スタッフ一覧"), LT("お客さん一覧"), LT("育てるモノ一覧"), LT("施設一覧"), LT("スポット辞典"), LT("商品一覧") };
                int pv = 2;
                int pw = pu.Length / pv;
                int px = ps + 4;
                int py = pt + 4;
                // The loop runs from the last entry down to the first, so lower-numbered boxes are
                // painted over higher-numbered ones where they overlap during the animation.
                for (int pz = pu.Length - 1; pz >= 0; pz--)
                {
                    int qa = pz % pv;
                    int qb = pz / pv;
                    if (pv == 1)
                    {
                        qb = pz;
                    }
                    int qc = (VIEW_W - px * pv + (px - ps)) / 2 + qa * px;
                    int qd = (VIEW_H - py * pw + (py - pt)) / 2 + qb * py;
                    int qe = Graph.Easing(1, ps, 5, frame_, 80);
                    int qf = Graph.Easing(1, pt, 5, frame_, 80);
                    if (frame2_ > 0 && pz != selectMenu_)
                    {
                        qe = Graph.Easing(ps, 0, 5, frame2_, 80);
                        qf = Graph.Easing(pt, 0, 5, frame2_, 80);
                        if (qe <= 0)
                        {
                            continue;
                        }
                    }
                    int[] qg = DrawMenuBox(g, qc, qd, qe, qf);
                    // qh marks the entry as unlocked, qi sets the new badge, qj sets the guide
                    // arrow, and qk is the number shown in the count bubble. Entry 3 sets none of
                    // these and keeps its defaults.
                    bool qh = true;
                    bool qi = false;
                    bool qj = false;
                    int qk = 0;
                    string ql = pu[pz];
                    // Entry 0 shows the resident count, and yuudouTextData_ 10 or 11 in state 1
                    // turns on its arrow.
                    if (pz == 0)
                    {
                        qk = apdat_.GetResidentNum();
                        if (apdat_.yuudouTextData_[10].state_ == 1)
                        {
                            qj = true;
                        }
                        if (apdat_.yuudouTextData_[11].state_ == 1)
                        {
                            qj = true;
                        }
                    }
                    // Entry 1 counts as new when any Character in ary2_ has new_ set. It is
                    // locked, showing no count or badges, while GetFindCustomerNum() returns 0.
                    if (pz == 1)
                    {
                        qk = apdat_.GetFindCustomerNum();
                        for (int qm = 0; qm < ary2_.Size(); qm++)
                        {
                            Character qn = (Character)ary2_.ElementAt(qm);
                            if (qn.new_)
                            {
                                qi = true;
                                break;
                            }
                        }
                        if (apdat_.GetFindCustomerNum() == 0)
                        {
                            qh = false;
                        }
                    }
                    // Entry 2 counts hatakeData_ finds and looks for new_ only among entries in
                    // state 1.
                    if (pz == 2)
                    {
                        qk = apdat_.GetFindHatakeNum();
                        for (int qo = 0; qo < apdat_.hatakeData_.Length; qo++)
                        {
                            if (apdat_.hatakeData_[qo] == null)
                            {
                                continue;
                            }
                            if (apdat_.hatakeData_[qo].state_ != 1)
                            {
                                continue;
                            }
                            if (apdat_.hatakeData_[qo].new_)
                            {
                                qi = true;
                                break;
                            }
                        }
                    }
                    // Entry 4 looks for new_ only among combinations in state 1 that also pass
                    // Check(4).
                    if (pz == 4)
                    {
                        qk = apdat_.GetFindAisyouNum();
                        for (int qp = 0; qp < apdat_.combinationData_.Length; qp++)
                        {
                            if (apdat_.combinationData_[qp] == null)
                            {
                                continue;
                            }
                            if (apdat_.combinationData_[qp].state_ != 1)
                            {
                                continue;
                            }
                            if (!apdat_.combinationData_[qp].Check(4))
                            {
                                continue;
                            }
                            if (apdat_.combinationData_[qp].new_)
                            {
                                qi = true;
                                break;
                            }
                        }
                    }
                    if (pz == 5)
                    {
                        qk = apdat_.GetFindSyouhinNum();
                        for (int qq = 0; qq < apdat_.syouhinData_.Length; qq++)
                        {
                            if (apdat_.syouhinData_[qq] == null)
                            {
                                continue;
                            }
                            if (apdat_.syouhinData_[qq].state_ != 1)
                            {
                                continue;
                            }
                            if (apdat_.syouhinData_[qq].new_)
                            {
                                qi = true;
                                break;
                            }
                        }
                    }
                    // A locked entry is reduced to the placeholder label, with no count, badge or
                    // arrow.
                    if (!qh)
                    {
                        qi = false;
                        qj = false;
                        qk = 0;
                        ql = LT("？？？？？");
                    }
                    // Two clips are pushed: the box, then an inner area 1 pixel in from the left
                    // and 2 pixels in from the right and bottom for the decorations. The first
                    // PopClip removes the inner one before the badge and label are drawn, and the
                    // second removes the outer one.
                    g.ClipRect(qg[0], qg[1], qg[2], qg[3], true);
                    g.ClipRect(qg[0] + 1, qg[1], qg[2] - 3, qg[3] - 2, true);
                    if (pz == 0)
                    {
                        // Up to three entries of ary1_ (staff) or ary2_ (customers) decorate the
                        // box, spaced 14 pixels apart and drawn 5 pixels below it. Staff run
                        // rightward from the left edge, customers leftward from the right edge.
                        for (int qr = 0; qr < ary1_.Size() && qr < 3; qr++)
                        {
                            global::game.Human qs = (global::game.Human)ary1_.ElementAt(qr);
                            int qt = qc + 10 + qr * 14;
                            int qu = qd + pt + 5;
                            qs.Draw(g, qt, qu, 9, 0, null);
                        }
                    }
                    else if (pz == 1)
                    {
                        for (int qv = 0; qv < ary2_.Size() && qv < 3; qv++)
                        {
                            Character qw = (Character)ary2_.ElementAt(qv);
                            int qx = qc + ps - 10 - qv * 14;
                            int qy = qd + pt + 5;
                            qw.Draw(g, qx, qy, 10, 0);
                        }
                    }
                    else if (pz == 2)
                    {
                        // Entries 2 and 3 are decorated with fixed chip models (32 and 84; 109 and
                        // 128), and entry 2 also gets characters_[300]. Entry 4 has no decoration.
                        int qz = qc - 10;
                        int ra = qd + pt - 16;
                        ChipModel rb = apdat_.chipModels_[32];
                        apdat_.resChip_.seb[rb.seb_].DrawFrame(g, qz, ra, apdat_.resChip_.img, rb.frame_, -1);
                        qz = qc - 10 + 12;
                        ra = qd + pt - 10;
                        rb = apdat_.chipModels_[84];
                        apdat_.resChip_.seb[rb.seb_].DrawFrame(g, qz, ra, apdat_.resChip_.img, rb.frame_, -1);
                        int rc = qc + ps - 14;
                        int rd = qd + pt + 6;
                        apdat_.characters_[300].Draw(g, rc, rd, 10, 0);
                    }
                    else if (pz == 3)
                    {
                        int re = qc - 12;
                        int rf = qd + pt - 10;
                        ChipModel rg = apdat_.chipModels_[109];
                        apdat_.resChip_.seb[rg.seb_].DrawFrame(g, re, rf, apdat_.resChip_.img, 3, 0);
                        rg = apdat_.chipModels_[128];
                        re = qc + ps - 36;
                        apdat_.resChip_.seb[rg.seb_].DrawFrame(g, re, rf, apdat_.resChip_.img, rg.frame_, 0);
                    }
                    else if (pz != 4)
                    {
                        if (pz == 5)
                        {
                            // In English the two resBody_ sprites for entry 5 move 4 pixels
                            // further out, to the left and right edges.
                            int rh = 0;
                            if (kairo.unity.util.Language.English())
                            {
                                rh = 4;
                            }
                            apdat_.resBody_.seb[206].DrawFrame(g, qc + 6 - rh, qd + (pt - 16) / 2, apdat_.resBody_.img, 15, 0);
                            apdat_.resBody_.seb[206].DrawFrame(g, qc + ps - 16 - 6 + rh, qd + (pt - 16) / 2, apdat_.resBody_.img, 15, 0);
                        }
                    }
                    g.PopClip();
                    if (qi)
                    {
                        apdat_.resCom_.seb[45].DrawFrame(g, qg[0] + 1, qg[1] + 1, apdat_.resCom_.img, loopCounter_ / 10 % 2, -1);
                    }
                    // Every entry except the last shows the count bubble at the right when qk is
                    // positive. In Japanese its label is centered at qc + (114 - 22) / 2 = qc + 46
                    // instead of qc + 57. The last entry always centers on the full width and
                    // never shows a count.
                    if (pz != pu.Length - 1)
                    {
                        if (qk > 0)
                        {
                            apdat_.resInterface_.seb[4].DrawFrame(g, qc + ps - 12, qd + pt / 2, apdat_.resInterface_.img, 0, -1);
                            apdat_.DrawNumImage(g, 21, string.Empty, qk, string.Empty, qc + ps - 12, qd + pt / 2, 0, 34);
                        }
                        AppData.DrawStringShadow(g, ql, qc + (ps - (kairo.unity.util.Language.Japanese() ? 22 : 0)) / 2, qd + pt / 2, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 34);
                    }
                    else
                    {
                        AppData.DrawStringShadow(g, ql, qc + ps / 2, qd + pt / 2, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 34);
                    }
                    g.PopClip();
                    if (frame_ >= 5 && qj)
                    {
                        apdat_.resCom_.seb[0].Draw(g, qg[0] + qg[2], qg[1] + qg[3] / 2, apdat_.resCom_.img, -1);
                    }
                    // Unlike the shop menu, locked info entries still register a touch once frame_
                    // reaches 5 and no entry has been chosen.
                    if (frame_ >= 5 && selectMenu_ == -1)
                    {
                        surface.GameView.AddTouch(g, 32, qg[0], qg[1], qg[2], qg[3], 131072 | pz);
                    }
                }
            }
            else if (type_ == 50)
            {
                apdat_.DrawZaikoNum3(g, (VIEW_W - 240) / 2, 0, 240, update_, true);
                int ri = 114;
                int rj = 48;
                int rk = 232;
                string[] rl = new string[] { LT("全体情報"), LT("実績"), LT("コンテスト"), LT("イベントコーナー"), LT("大会に出場する") };
                int rm = 2;
                int rn = rl.Length / 2 + 1;
                int ro = ri + 4;
                int rp = rj + 4;
                for (int rq = rl.Length - 1; rq >= 0; rq--)
                {
                    int rr, rs, rt, ru;
                    rr = rq % rm;
                    rs = rq / rm;
                    // Entry 0 keeps row 0, column 0, and the others shift one slot along. So 1
                    // goes to row 1 col 0, 2 to row 1 col 1, 3 to row 2 col 0 and 4 to row 2 col
                    // 1. rn = 5 / 2 + 1 = 3 rows are used when centering vertically.
                    if (rq == 0)
                    {
                        rr = 0;
                        rs = 0;
                    }
                    else
                    {
                        rr = (rq + 1) % rm;
                        rs = (rq + 1) / rm;
                    }
                    rt = (VIEW_W - ro * rm + (ro - ri)) / 2 + rr * ro;
                    ru = (VIEW_H - rp * rn + (rp - rj)) / 2 + rs * rp;
                    int rv = rq == 0 ? rk : ri;
                    int rw = Graph.Easing(1, rv, 5, frame_, 80);
                    int rx = Graph.Easing(1, rj, 5, frame_, 80);
                    if (frame2_ > 0 && rq != selectMenu_)
                    {
                        rw = Graph.Easing(ri, 0, 5, frame2_, 80);
                        rx = Graph.Easing(rj, 0, 5, frame2_, 80);
                        if (rw <= 0)
                        {
                            continue;
                        }
                    }
                    int[] ry = DrawMenuBox(g, rt, ru, rw, rx);
                    bool rz = true;
                    bool sa = false;
                    bool sb = false;
                    int sc = 0;
                    string sd = rl[rq];
                    if (rq == 0)
                    {
                        sa = false;
                    }
                    else if (rq == 1)
                    {
                        // Entry 1 counts achievements with state_ 2 into the bubble and sets the
                        // new badge whenever that count is positive. It unlocks with event 10, and
                        // yuudouTextData_[6] gives its arrow.
                        sc = 0;
                        for (int se = 0; se < apdat_.zissekiData_.Length; se++)
                        {
                            if (apdat_.zissekiData_[se] == null)
                            {
                                continue;
                            }
                            if (apdat_.zissekiData_[se].state_ == 2)
                            {
                                sc++;
                            }
                        }
                        if (!apdat_.CheckAlreadyEvent(10))
                        {
                            rz = false;
                        }
                        if (apdat_.yuudouTextData_[6].state_ == 1)
                        {
                            sb = true;
                        }
                        if (sc > 0)
                        {
                            sa = true;
                        }
                    }
                    else if (rq == 2)
                    {
                        // Entry 2 unlocks with event 50. It counts as new when an available
                        // contest has new_ set or a best_ of -1. While apdat_.contest_ is set, the
                        // label changes and the badge is cleared.
                        if (!apdat_.CheckAlreadyEvent(50))
                        {
                            rz = false;
                        }
                        if (apdat_.yuudouTextData_[9].state_ == 1)
                        {
                            sb = true;
                        }
                        for (int sf = 0; sf < apdat_.contestData_.Length; sf++)
                        {
                            if (apdat_.contestData_[sf] == null)
                            {
                                continue;
                            }
                            if (apdat_.contestData_[sf].state_ != 1)
                            {
                                continue;
                            }
                            if (apdat_.contestData_[sf].new_)
                            {
                                sa = true;
                                break;
                            }
                            if (apdat_.contestData_[sf].best_ == -1)
                            {
                                sa = true;
                                break;
                            }
                        }
                        if (apdat_.contest_ != null)
                        {
                            sd = LT("参加中");
                            sa = false;
                        }
                    }
                    else if (rq == 3)
                    {
                        // Entries 3 and 4 unlock with events 105 and 104. Entry 4 is flagged when
                        // any taikaiData_ entry is in state 1, and yuudouTextData_ 14 and 15 drive
                        // their arrows.
                        if (!apdat_.CheckAlreadyEvent(105))
                        {
                            rz = false;
                        }
                        if (apdat_.yuudouTextData_[14].state_ == 1)
                        {
                            sb = true;
                        }
                    }
                    else if (rq == 4)
                    {
                        if (!apdat_.CheckAlreadyEvent(104))
                        {
                            rz = false;
                        }
                        for (int sg = 0; sg < apdat_.taikaiData_.Length; sg++)
                        {
                            if (apdat_.taikaiData_[sg] == null)
                            {
                                continue;
                            }
                            if (apdat_.taikaiData_[sg].state_ != 1)
                            {
                                continue;
                            }
                            sa = true;
                            break;
                        }
                        if (apdat_.yuudouTextData_[15].state_ == 1)
                        {
                            sb = true;
                        }
                    }
                    g.ClipRect(ry[0], ry[1], ry[2], ry[3], true);
                    // Locked entries draw frame 4 of resInterface_ sprite 65 with the lock icon 16
                    // pixels in. Unlocked ones draw sprite 64 for entry 0 and frame rq - 1 of
                    // sprite 65 otherwise, so entries 1 to 4 use frames 0 to 3.
                    if (!rz)
                    {
                        sc = 0;
                        sa = false;
                        sb = false;
                        sd = LT("？？？？？");
                        apdat_.resInterface_.seb[65].DrawFrame(g, rt, ru, apdat_.resInterface_.img, 4, -1);
                        apdat_.resCom_.seb[99].DrawFrame(g, rt + 6 + 10, ru + 12, apdat_.resCom_.img, 0, -1);
                        if (kairo.unity.util.Language.Japanese())
                        {
                            TextLayout.Draw(g, sd, rt + 6 + 10 + 20, ru + 2, rv - 6 - 10 - 20, rj - 4, AppData.COLOR_BLACK, 0, 33);
                        }
                        else
                        {
                            TextLayout.Draw(g, sd, rt, ru + 2, rv, rj - 4, AppData.COLOR_BLACK, 0, 34);
                        }
                    }
                    else
                    {
                        if (rq == 0)
                        {
                            apdat_.resInterface_.seb[64].DrawFrame(g, rt, ru, apdat_.resInterface_.img, 0, -1);
                        }
                        else
                        {
                            apdat_.resInterface_.seb[65].DrawFrame(g, rt, ru, apdat_.resInterface_.img, rq - 1, -1);
                        }
                        // Japanese labels wrap inside the box through TextLayout; other languages
                        // draw one bold line centered on the entry's full width rv.
                        if (kairo.unity.util.Language.Japanese())
                        {
                            TextLayout.Draw(g, sd, rt + 2, ru + 2, rv - 4, rj - 4,
                                AppData.COLOR_BLACK, 0, 34);
                        }
                        else
                        {
                            g.SetColor(AppData.COLOR_BLACK);
                            g.DrawStringBold(sd, rt + rv / 2, ru + rj / 2, AppData.COLOR_WHITE, 34);
                        }
                    }
                    // The bubble is placed ri - 12 from the box's left edge; in this branch only
                    // entry 1 ever sets sc.
                    if (sc > 0)
                    {
                        apdat_.resInterface_.seb[4].DrawFrame(g, rt + ri - 12, ru + rj / 2, apdat_.resInterface_.img, 0, -1);
                        apdat_.DrawNumImage(g, 21, string.Empty, sc, string.Empty, rt + ri - 12, ru + rj / 2, 0, 34);
                    }
                    if (sa)
                    {
                        apdat_.resCom_.seb[45].DrawFrame(g, ry[0] + 1, ry[1] + 1, apdat_.resCom_.img, loopCounter_ / 10 % 2, -1);
                    }
                    g.PopClip();
                    if (frame_ >= 5 && sb)
                    {
                        apdat_.resCom_.seb[0].Draw(g, ry[0] + ry[2], ry[1] + ry[3] / 2, apdat_.resCom_.img, -1);
                    }
                    if (frame_ >= 5 && rz && selectMenu_ == -1)
                    {
                        surface.GameView.AddTouch(g, 32, ry[0], ry[1], ry[2], ry[3], 131072 | rq);
                    }
                }
                // When a high score exists, a 160 by 28 box is centered on the row after the three
                // menu rows, at 3 * rp below the grid top. The label is at the left, the score is
                // right-aligned 16 pixels from the right edge, and the box reports 786433 when
                // tapped.
                if (apdat_.GetHighScore() > 0L)
                {
                    int sh = 160;
                    int si = 28;
                    int sj = (VIEW_H - rp * rn + (rp - rj)) / 2 + 3 * rp;
                    int sk = (VIEW_W - sh) / 2;
                    int[] sl = AppData.FillRect3(g, sk, sj, sh, si, Graphics.GetColorOfRGB(128, 69, 0), Graphics.GetColorOfRGB(229, 136, 26), Graphics.GetColorOfRGB(255, 252, 174));
                    g.SetColor(AppData.COLOR_WHITE);
                    g.DrawStringBold(LT("ハイスコア"), sl[0] + 10, sl[1] + sl[3] / 2, AppData.COLOR_BLACK, 32);
                    apdat_.DrawNumImage(g, 0, string.Empty, apdat_.GetHighScore(), string.Empty, sl[0] + sl[2] - 16, sl[1] + sl[3] / 2, 0, 36);
                    surface.GameView.AddTouch(g, 32, sl[0], sl[1], sl[2], sl[3], 786433);
                }
            }
            else if (type_ == TYPE_RESIDENT_MENU)
            {
                // Two stacked 160 by 48 entries use the shop menu's one-column layout and
                // animation, with no lock or badge states. Their touches depend only on frame_,
                // not on selectMenu_.
                int sm = 160;
                int sn = 48;
                string[] so = new string[] { LT("引っ越し"), LT("お別れ") };
                int sp = 1;
                int sq = so.Length;
                int sr = sm + 10;
                int ss = sn + 4;
                for (int st = 0; st < so.Length; st++)
                {
                    int su = st % sp;
                    int sv = st / sp;
                    if (sp == 1)
                    {
                        sv = st;
                    }
                    int sw = (VIEW_W - sr * sp + (sr - sm)) / 2 + su * sr;
                    int sx = (VIEW_H - ss * sq + (ss - sn)) / 2 + sv * ss;
                    int sy = Graph.Easing(1, sm, 5, frame_, 80);
                    int sz = Graph.Easing(1, sn, 5, frame_, 80);
                    if (frame2_ > 0 && st != selectMenu_)
                    {
                        sy = Graph.Easing(sm, 0, 5, frame2_, 80);
                        sz = Graph.Easing(sn, 0, 5, frame2_, 80);
                        if (sy <= 0)
                        {
                            continue;
                        }
                    }
                    int[] ta = DrawMenuBox(g, sw, sx, sy, sz);
                    string tb = so[st];
                    g.ClipRect(ta[0], ta[1], ta[2], ta[3], true);
                    TextLayout.Draw(g, tb, sw + 2, sx + 2, sm - 4,
                        (sn - 4), AppData.COLOR_BLACK, 0, 34);
                    g.PopClip();
                    if (frame_ >= 5)
                    {
                        surface.GameView.AddTouch(g, 32, ta[0], ta[1], ta[2], ta[3], 131072 | st);
                    }
                }
            }
            else if (type_ == TYPE_HUKUSOU_MENU)
            {
                // Three entries use the same one-column layout and rules as the resident menu.
                int tc = 160;
                int td = 48;
                string[] te = new string[] { LT("名前を変更する"), LT("見た目を変更する"), LT("帽子を変更する") };
                int tf = 1;
                int tg = te.Length;
                int th = tc + 10;
                int ti = td + 4;
                for (int tj = 0; tj < te.Length; tj++)
                {
                    int tk = tj % tf;
                    int tl = tj / tf;
                    if (tf == 1)
                    {
                        tl = tj;
                    }
                    int tm = (VIEW_W - th * tf + (th - tc)) / 2 + tk * th;
                    int tn = (VIEW_H - ti * tg + (ti - td)) / 2 + tl * ti;
                    int to = Graph.Easing(1, tc, 5, frame_, 80);
                    int tp = Graph.Easing(1, td, 5, frame_, 80);
                    if (frame2_ > 0 && tj != selectMenu_)
                    {
                        to = Graph.Easing(tc, 0, 5, frame2_, 80);
                        tp = Graph.Easing(td, 0, 5, frame2_, 80);
                        if (to <= 0)
                        {
                            continue;
                        }
                    }
                    int[] tq = DrawMenuBox(g, tm, tn, to, tp);
                    string tr = te[tj];
                    g.ClipRect(tq[0], tq[1], tq[2], tq[3], true);
                    TextLayout.Draw(g, tr, tm + 2, tn + 2, tc - 4,
                        (td - 4), AppData.COLOR_BLACK, 0, 34);
                    g.PopClip();
                    if (frame_ >= 5)
                    {
                        surface.GameView.AddTouch(g, 32, tq[0], tq[1], tq[2], tq[3], 131072 | tj);
                    }
                }
            }
            else if (type_ == 0)
            {
                // Type 0 is the talk window, drawn from resInterface_ sprite 40 centered on
                // screen. Part 0 of frame 0 anchors the name and portrait at tv, tw, and part 1
                // anchors the text that textLay_ draws.
                Character ts = apdat_.characters_[humanCharaIndex_];
                int tt = apdat_.resInterface_.seb[40].GetBoundingRect()[3];
                apdat_.resInterface_.seb[40].DrawFrame(g, VIEW_W / 2, (VIEW_H - tt) / 2, apdat_.resInterface_.img, 0, -1);
                int[] tu = apdat_.resInterface_.seb[40].GetSprite(0, 0);
                int tv = VIEW_W / 2 + tu[6];
                int tw = (VIEW_H - tt) / 2 + tu[7];
                tu = apdat_.resInterface_.seb[40].GetSprite(0, 1);
                textLay_.Draw(g, VIEW_W / 2 + tu[6], (VIEW_H - tt) / 2 + tu[7]);
                // Once textLay_ reports it has reached the end of its text, resCom_ sprite 8 marks
                // the bottom-right corner of the text area.
                if (textLay_.IsEnd())
                {
                    apdat_.resCom_.seb[8].Draw(g, VIEW_W / 2 + tu[6] + tu[4], (VIEW_H - tt) / 2 + tu[7] + tu[5], apdat_.resCom_.img, -1);
                }
                g.SetColor(Graphics.GetColorOfRGB(28, 61, 25));
                // When human_ is set it supplies the name, drawn 134 pixels right with anchor 66,
                // and the portrait. Otherwise the character at humanCharaIndex_ is used, falling
                // back to characters_[0] when that slot is null.
                if (human_ != null)
                {
                    int tx = 1;
                    g.DrawString(human_.GetName(), tv + 134, tw + tt - 16 - 4, 66);
                    human_.Draw(g, tv + 38, tw + tt - 16, tx, 0, null);
                }
                else
                {
                    if (ts == null)
                    {
                        ts = apdat_.characters_[0];
                    }
                    g.DrawString(LF("11,,"), ts.GetName(), tv + 134, tw + tt - 16 - 4, 66);
                    // talk_ selects the portrait. -2, -3 and -4 play resCom_ animations 95, 104
                    // and 118, looping by loopCounter_ modulo their frame count. Any other value
                    // except -1 goes to DrawCommonCharacter, and -1 draws the character itself.
                    if (ts.talk_ == -2)
                    {
                        apdat_.resCom_.seb[95].DrawFrame(g, tv + 38, tw + tt - 16, apdat_.resCom_.img, loopCounter_ % apdat_.resCom_.seb[95].GetMaxFrame(), -1);
                    }
                    else if (ts.talk_ == -3)
                    {
                        apdat_.resCom_.seb[104].DrawFrame(g, tv + 38, tw + tt - 16, apdat_.resCom_.img, loopCounter_ % apdat_.resCom_.seb[104].GetMaxFrame(), -1);
                    }
                    else if (ts.talk_ == -4)
                    {
                        apdat_.resCom_.seb[118].DrawFrame(g, tv + 38, tw + tt - 16, apdat_.resCom_.img, loopCounter_ % apdat_.resCom_.seb[118].GetMaxFrame(), -1);
                    }
                    else if (ts.talk_ != -1)
                    {
                        apdat_.DrawCommonCharacter(g, tv + 38, tw + tt - 16, 57, ts.talk_);
                    }
                    else
                    {
                        ts.Draw(g, tv + 38, tw + tt - 16, 9, 0);
                    }
                }
                // The talk window registers a single touch with code 2 instead of areas for
                // individual elements.
                surface.GameView.AddTouch(2);
            }
            else if (type_ == 3 || type_ == TYPE_EVENT_ZENGAMEN)
            {
                // The event id of the current page picks the scene: ids 0 and 2 share a windowed
                // layout, and id 1 uses a full-screen one.
                int ty = eventIds_[page_];
                if (ty == 0 || ty == 2)
                {
                    // The windowed scene draws nothing, not even its touch, unless this form is
                    // the top form.
                    if (!apdat_.IsTopForm(this))
                    {
                        return;
                    }
                    int[] tz = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, LT("イベント"), 10, 122, 7, WNDFLAG_BOX);
                    // update_ / 10 % 2 alternates frames 0 and 1 every 10 updates. Parts 1 to 3
                    // use it and are clipped 1 pixel inside the picture, while parts 0, 4 and 5
                    // stay on frame 0.
                    int ua = update_ / 10 % 2;
                    int[] ub = resEvents_[ty].seb[0].GetSprite(ua, 0);
                    int uc = tz[WNDRET_LEFT] + 11;
                    int ud = tz[WNDRET_TOP] + 22;
                    int ue = ub[4];
                    int uf = ub[5];
                    resEvents_[ty].seb[0].DrawFrame(g, uc, ud, resEvents_[ty].img, 0, 0);
                    g.ClipRect(uc + 1, ud + 1, ue - 2, uf - 2, true);
                    resEvents_[ty].seb[0].DrawFrame(g, uc, ud, resEvents_[ty].img, ua, 1);
                    resEvents_[ty].seb[0].DrawFrame(g, uc, ud, resEvents_[ty].img, ua, 2);
                    resEvents_[ty].seb[0].DrawFrame(g, uc, ud, resEvents_[ty].img, ua, 3);
                    g.PopClip();
                    resEvents_[ty].seb[0].DrawFrame(g, uc, ud, resEvents_[ty].img, 0, 4);
                    resEvents_[ty].seb[0].DrawFrame(g, uc, ud, resEvents_[ty].img, 0, 5);
                    // frame_ is advanced here, once per draw. The text clip grows 4 pixels per
                    // draw up to 68, so it is fully open after 17 draws, and the continue mark
                    // appears from frame_ 70.
                    frame_++;
                    int ug = frame_ * 4;
                    if (ug >= 68)
                    {
                        ug = 68;
                    }
                    g.ClipRect(tz[WNDRET_BOX_LEFT] + 2, tz[WNDRET_BOX_TOP] + 2, 220f, ug, true);
                    TextLayout.Draw(g, eventTexts_[page_], tz[WNDRET_BOX_LEFT] + 2, tz[WNDRET_BOX_TOP] + 2,
                        (tz[WNDRET_BOX_WIDTH] - 4), tz[WNDRET_BOX_HEIGHT] - 4, AppData.COLOR_BLACK, 4, 34);
                    g.PopClip();
                    if (frame_ >= 70)
                    {
                        apdat_.resCom_.seb[8].Draw(g, tz[WNDRET_BOX_LEFT] + tz[WNDRET_BOX_WIDTH] - 8, tz[WNDRET_BOX_TOP] + tz[WNDRET_BOX_HEIGHT] - 5, apdat_.resCom_.img, -1);
                    }
                    // uh and ui hold per-step vertical offsets for the two sprite layers. The
                    // counter is halved, so each table entry lasts two draws. Counters past the
                    // end of the table hold the last entry, and negative counters use the first.
                    int[] uh, ui;
                    if (ty == 0)
                    {
                        uh = new int[] { 10, 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, 0, 0, 0, 0, 0, 1, 2, 3, 4, 4, 3, 2, 1, 2, 3, 4, 3, 2, 1, 0 };
                        ui = new int[] { 5, 6, 7, 8, 9, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, 0, 0, 1, 2, 3, 4, 5, 6, 6, 5, 4, 3, 2, 1, 0 };
                    }
                    else
                    {
                        uh = new int[] { 0, 0, 1, 1, 2, 2, 3, 4, 4, 5, 5, 6, 6, 7, 7, 6, 5, 4, 3, 2, 1, 1, 1, 2, 3 };
                        ui = new int[] { 5, 5, 6, 6, 7, 7, 6, 5, 4, 3, 2, 1, 0, 0, 1, 1, 2, 3, 4, 5, 6, 6, 5, 4, 3 };
                    }
                    g.ClipRect(uc + 1, ud + 1, ue - 2, uf - 2, true);
                    // The loop breaks after its first element, so each draw handles only
                    // eventAnim_[0] and advances it by one.
                    for (int uj = 0; uj < eventAnim_.Length; uj++)
                    {
                        int uk = uh[0], ul = ui[0];
                        if (eventAnim_[uj] >= 0) {
                            if (uh.Length > eventAnim_[uj] / 2) {
                                uk = uh[eventAnim_[uj] / 2];
                                ul = ui[eventAnim_[uj] / 2];
                            }else {
                                uk = uh[uh.Length - 1];
                                ul = ui[ui.Length - 1];
                            }
                        }
                        // Part 1 takes offset ul while parts 0 and 2 share uk, so the layers move
                        // independently. All parts hang from the picture's bottom edge at ud + uf
                        // - 1.
                        resEvents_[ty].seb[1].DrawFrame(g, VIEW_W / 2, ud + uf - 1 + ul, resEvents_[ty].img, 0, 1);
                        resEvents_[ty].seb[1].DrawFrame(g, VIEW_W / 2, ud + uf - 1 + uk, resEvents_[ty].img, 0, 0);
                        resEvents_[ty].seb[1].DrawFrame(g, VIEW_W / 2, ud + uf - 1 + uk, resEvents_[ty].img, 0, 2);

                        eventAnim_[uj]++;
                        break;
                    }
                    g.PopClip();
                }
                else if (ty == 1)
                {
                    // The full-screen scene fills the area above the bottom 400 pixels of the game
                    // height with blue. It builds the scene upward from the bottom edge uo, within
                    // a 240-wide strip starting at um.
                    g.SetColor(71, 162, 255);
                    g.FillRect(0f, 0f, VIEW_W, view_.GetGameHeight() - 400);
                    int um = (VIEW_W - 240) / 2;
                    int un = VIEW_W / 2;
                    int uo = view_.GetGameHeight();
                    int up = update_ / 10 % 2;
                    resEvents_[ty].seb[0].DrawFrame(g, un, uo, resEvents_[ty].img, 0, 0);
                    resEvents_[ty].seb[0].DrawFrame(g, un, uo, resEvents_[ty].img, 0, 1);
                    resEvents_[ty].seb[0].DrawFrame(g, un, uo, resEvents_[ty].img, 0, 2);
                    apdat_.DrawSebScale(g, 0, 0, resEvents_[ty].seb[0], 1, VIEW_W, -1);
                    // frame_ modulo the frame count of resCom_ sprite 59 loops both side
                    // animations; sprite 136 reuses the same frame index.
                    int ut = frame_ % apdat_.resCom_.seb[59].GetMaxFrame();
                    int uq = um + 82;
                    int ur = uo - 67;
                    apdat_.resCom_.seb[59].DrawFrame(g, uq, ur, apdat_.resCom_.img, ut, -1);
                    uq = um + 240 - 82;
                    apdat_.resCom_.seb[136].DrawFrame(g, uq, ur, apdat_.resCom_.img, ut, -1);
                    global::game.Human uu = apdat_.GetFirstResident();
                    ut = 0;
                    uq = um + 120;
                    ur = uo - 66;
                    int us = 0;
                    uu.DrawHuman(g, uq, ur, 9, ut, us);
                    int[][] uv = new int[][]
                    {
                        new int[]{um + 38, uo - 51},
                        new int[]{um + 66, uo - 48},
                        new int[]{um + 14, uo - 39},
                        new int[]{um + 44, uo - 34},
                        new int[]{um + 240 - 26, uo - 56},
                        new int[]{um + 240 - 54, uo - 51},
                        new int[]{um + 240 - 14, uo - 40},
                        new int[]{um + 240 - 44, uo - 36}
                    };
                    ut = 0;
                    // Eight positions use characters 300 to 302 in turn (uw % 3). The first four
                    // are drawn with argument 9 and the last four with 10.
                    for (int uw = 0; uw < uv.Length; uw++)
                    {
                        int ux = 300 + uw % 3;
                        int uy = 9;
                        if (uw >= uv.Length / 2)
                        {
                            uy = 10;
                        }
                        apdat_.characters_[ux].Draw(g, uv[uw][0], uv[uw][1], uy, 0);
                    }
                    // The overlay alternates frames 2 and 3 using up, which flips every 10
                    // updates.
                    resEvents_[ty].seb[0].DrawFrame(g, um, 0f, resEvents_[ty].img, 2 + up, -1);
                    // This branch only reads frame_, and its text clip grows 3 pixels per draw up
                    // to 48, reaching full height at frame_ 16.
                    int uz = frame_ * 3;
                    if (uz >= 48)
                    {
                        uz = 48;
                    }
                    resEvents_[ty].seb[1].DrawFrame(g, um + 120, 14f, resEvents_[ty].img, 0, 0);
                    int[] va = resEvents_[ty].seb[1].GetSprite(0, 1);
                    int vb = um + 120 + va[6];
                    int vc = 14 + va[7];
                    int vd = va[4];
                    int ve = va[5];
                    g.ClipRect(vb, vc, vd, uz, true);
                    TextLayout.Draw(g, eventTexts_[page_], vb, vc,
                        vd, ve, AppData.COLOR_BLACK, 4, 34);
                    g.PopClip();
                    if (frame_ >= 70)
                    {
                        apdat_.resCom_.seb[8].Draw(g, vb + vd - 3, vc + ve - 1, apdat_.resCom_.img, -1);
                    }
                }
                surface.GameView.AddTouch(2);
            }
            else if (type_ == 4)
            {
                // The settings window draws one row per CONFIG_NAMES entry, 28 pixels apart. The
                // label sits at vg and the choices between vj = vg + 65 and vk, 15 pixels inside
                // the box's right edge.
                int[] vf = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, LT("設定"), 16, 5, 43, WNDFLAG_BOX);
                int vg = vf[WNDRET_BOX_LEFT] + 10;
                int vh = vf[WNDRET_BOX_TOP] + 12;
                int vi = 28;
                int vj = vg + 65;
                int vk = vf[WNDRET_BOX_RIGHT] - 15;
                int vl = 0;
                while (vl < CONFIG_NAMES.Length)
                {
                    // vm is the label highlight width when Jp() is true: 54 for the volume rows,
                    // 48 for orientation and 36 otherwise. Other languages use a fixed 56.
                    int vm = 36;
                    if (vl == CONFIG_BGM || vl == CONFIG_SE)
                    {
                        vm = 54;
                    }
                    else if (vl == CONFIG_ORIENTATION)
                    {
                        vm = 48;
                    }
                    if (select_ == vl)
                    {
                        g.SetColor(159, 189, 255);
                        if (Jp())
                        {
                            g.FillRect(vg - 1, vh - 1, vm + 2, 14f);
                        }
                        else
                        {
                            g.FillRect(vg - 1, vh - 1, 56f, 14f);
                        }
                    }
                    int vn = vg + 30;
                    // The row touch starts 120 pixels left of the origin and ends at vn = vg + 30,
                    // so tapping the label area selects the row and reports 131072 | vl.
                    surface.GameView.AddTouch(g, 6, -120, vh - 6, 120 + vn, vi, 131072 | vl);
                    g.SetColor(30, 30, 30);
                    g.DrawString(CONFIG_NAMES[vl], vg, vh);
                    // GetTouchValue reads the current value stored under CONFIG_VALUES[vl]. For
                    // reversed rows, (vo + 1) % 2 swaps 0 and 1, so a stored 0 highlights the
                    // second choice.
                    int vo = GetTouchValue(CONFIG_VALUES[vl], 0);
                    if (CONFIG_VALUE_REVERSE[vl])
                    {
                        vo = (vo + 1) % 2;
                    }
                    // Volume rows show the number right-aligned at vj - 12 and register three
                    // areas: code 21 from vn to vj + 20, code 20 from vk - 20 across 240 pixels,
                    // and a drag strip from vj + 25 to vk - 25. The drag strip reports
                    // CONFIG_VALUES[vl] with the row id as its extended value.
                    if (vl == CONFIG_BGM || vl == CONFIG_SE)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString(vo, vj - 12, vh, 4);
                        surface.GameView.AddTouch(g, 21, vn, vh - 6, vj + 20 - vn, vi, 131072 | vl, TouchOption.Create().ExtendValues(65552));
                        surface.GameView.AddTouch(g, 20, vk - 20, vh - 6, 240, vi, 131072 | vl, TouchOption.Create().ExtendValues(65554));
                        surface.GameView.AddTouch(g, 19, vj + 25, vh - 6, vk - vj - 50, vi, CONFIG_VALUES[vl],
                            TouchOption.Drag(g.GetOriginX() + vj + 25, g.GetOriginY(), vk - vj - 50, 0, 6, 0).Flag(4).ExtendValues(131072 | vl));
                    }
                    else
                    {
                        for (int vp = 0; vp < CONFIG_VALUE_NAMES[vl].Length; vp++)
                        {
                            // GetEvenlyDivisionArea splits vj to vk into at least two slots, so
                            // single-choice rows still use half the width. Here vq[0] and vq[1]
                            // serve as the slot's left and right edges, and labels are centered
                            // between them.
                            int[] vq = apdat_.GetEvenlyDivisionArea(vj, vk, 2, vp, AppData.ClampMin(CONFIG_VALUE_NAMES[vl].Length, 2));
                            bool vr = false;
                            // Orientation stores -1 for the first choice and any other value for
                            // the second, so it is matched by whether the value is -1 rather than
                            // by index.
                            if (vl == CONFIG_ORIENTATION)
                            {
                                if (vp == 0 && vo == -1)
                                {
                                    vr = true;
                                }
                                if (vp == 1 && vo != -1)
                                {
                                    vr = true;
                                }
                            }
                            else if (vo == vp)
                            {
                                vr = true;
                            }
                            if (vr)
                            {
                                // The selection highlight is centered on the slot and is 54 pixels
                                // wide, or 30 on rows with three choices.
                                int vs = 48;
                                if (CONFIG_VALUE_NAMES[vl].Length == 3)
                                {
                                    vs = 24;
                                }
                                g.SetColor(159, 189, 255);
                                g.FillRect(vq[0] + (vq[1] - vq[0]) / 2 - (vs + 4) / 2 - 1, vh - 1, vs + 4 + 2, 14f);
                            }
                            g.SetColor(30, 30, 30);
                            // The first speed choice is grayed and gets no touch while
                            // sysSave_.ints[11] is 0. The first orientation choice is grayed in
                            // the trial build with ADMOB_ENABLE set, but still gets its touch.
                            if (vl == CONFIG_SPEED && vp == 0 && apdat_.sysSave_.ints[11] == 0)
                            {
                                g.SetColor(128, 128, 128);
                            }
                            if (vl == CONFIG_ORIENTATION && vp == 0 && GameDefines.ADMOB_ENABLE && kairo.common.cfg.Config.TRIAL_VERSION)
                            {
                                g.SetColor(128, 128, 128);
                            }
                            g.DrawString(CONFIG_VALUE_NAMES[vl][vp], vq[0] + (vq[1] - vq[0]) / 2, vh, 2);
                            if (vl == CONFIG_SPEED && vp == 0 && apdat_.sysSave_.ints[11] == 0)
                            {
                                continue;
                            }
                            // vt is the value a tap writes through Tv. For orientation it is -1 or
                            // app_.GetOrientation(); otherwise it is the choice index, flipped for
                            // reversed rows.
                            int vt;
                            if (vl == CONFIG_ORIENTATION)
                            {
                                if (vp == 0)
                                {
                                    vt = -1;
                                }
                                else
                                {
                                    vt = app_.GetOrientation();
                                }
                            }
                            else
                            {
                                vt = vp;
                                if (CONFIG_VALUE_REVERSE[vl])
                                {
                                    vt = (vt + 1) % 2;
                                }
                            }
                            // Touch widths are stretched so the row has no gaps: the first choice
                            // reaches left to vn, the last runs 240 pixels right, and middle
                            // choices get 2 pixels of padding on each side.
                            if (vp == 0)
                            {
                                surface.GameView.AddTouch(g, 6, vn, vh - 6, vq[1] + 2 - vn, vi, Tv(CONFIG_VALUES[vl], vt), TouchOption.Create().ExtendValues(131072 | vl));
                            }
                            else if (vp == CONFIG_VALUE_NAMES[vl].Length - 1)
                            {
                                surface.GameView.AddTouch(g, 6, vq[0] - 2, vh - 6, 240, vi, Tv(CONFIG_VALUES[vl], vt), TouchOption.Create().ExtendValues(131072 | vl));
                            }
                            else
                            {
                                surface.GameView.AddTouch(g, 6, vq[0] - 2, vh - 6, vq[1] - vq[0] + 4, vi, Tv(CONFIG_VALUES[vl], vt), TouchOption.Create().ExtendValues(131072 | vl));
                            }
                        }
                        // The two arrows beside the choices move 0 to 3 pixels outward as
                        // loopCounter_ % 20 / 5 cycles.
                        apdat_.resCom_.DrawSeb(g, vj - 7 - loopCounter_ % 20 / 5, vh + 4, 9, 3);
                        apdat_.resCom_.DrawSeb(g, vk + loopCounter_ % 20 / 5, vh + 4, 9, 1);
                    }
                    vl++;
                    vh += vi;
                }
                // Below the box, a two-line help text depends on the highlighted row. On the
                // orientation row the trial build shows a red notice instead, and the speed row
                // adds a red second line.
                vh = GetBoxFooterY(vf[WNDRET_BOX_BOTTOM]);
                if (select_ == CONFIG_QUALITY)
                {
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(LT("速度優先にすると一部の演出や"), vf[WNDRET_BOX_LEFT] + 15, vh, 17);
                    g.DrawString(LT("表示が削除されます"), vf[WNDRET_BOX_LEFT] + 15, vh + 18, 17);
                }
                else if (select_ == CONFIG_SPEED)
                {
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(LT("ゲームの動作速度を変更します"), vf[WNDRET_BOX_LEFT] + 15, vh, 17);
                    g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
                    g.DrawString(LT("ｹﾞｰﾑをｸﾘｱすると変更できます"), vf[WNDRET_BOX_LEFT] + 15, vh + 18);
                }
                else if (select_ == CONFIG_BGM || select_ == CONFIG_SE)
                {
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(LT("ゲーム中のボリュームを"), vf[WNDRET_BOX_LEFT] + 15, vh, 17);
                    g.DrawString(LT("設定します"), vf[WNDRET_BOX_LEFT] + 15, vh + 18, 17);
                }
                else if (select_ == CONFIG_ORIENTATION)
                {
                    if (kairo.common.cfg.Config.TRIAL_VERSION)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
                        g.DrawString(LT("横画面モードは"), vf[WNDRET_BOX_LEFT] + 15, vh, 17);
                        g.DrawString(LT("正式版でご利用頂けます!!"), vf[WNDRET_BOX_LEFT] + 15, vh + 18, 17);
                    }
                    else
                    {
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString(LT("本体の向きに合わせて"), vf[WNDRET_BOX_LEFT] + 15, vh, 17);
                        g.DrawString(LT("画面を回転するか設定します"), vf[WNDRET_BOX_LEFT] + 15, vh + 18, 17);
                    }
                }
            }
            else if (type_ == 5)
            {
                // The manual window passes page_ and the page count to DrawWindow. The last page
                // is an about page, and every other page draws textLay_ 8 pixels in and 14 pixels
                // down.
                int[] vu = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, LT("遊び方"), 16, 5, 9, WNDFLAG_BOX, page_, apdat_.manualTexts_.Length);
                if (page_ == apdat_.manualTexts_.Length - 1)
                {
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(LT("このゲームについて"), vu[WNDRET_BOX_LEFT] + vu[WNDRET_BOX_WIDTH] / 2, vu[WNDRET_BOX_TOP] + 8, 2);
                    g.SetColor(AppData.COLOR_BLACK);
                    g.DrawString(LT("開園ピクセル牧場") + " " + (kairo.common.cfg.Config.TRIAL_VERSION ? LT("Lite版") : string.Empty), vu[WNDRET_BOX_LEFT] + vu[WNDRET_BOX_WIDTH] / 2, vu[WNDRET_BOX_TOP] + 8 + 100, 2);
                    g.DrawString(LT("(C)カイロソフト"), vu[WNDRET_BOX_LEFT] + vu[WNDRET_BOX_WIDTH] / 2, vu[WNDRET_BOX_TOP] + 8 + 116, 2);
                    // The about page reuses the first part of the event picture for eventIds_[0],
                    // centered 22 pixels below the box top.
                    int vv = eventIds_[0];
                    resEvents_[vv].seb[0].DrawFrame(g, vu[WNDRET_BOX_LEFT] + vu[WNDRET_BOX_WIDTH] / 2,
                        (vu[WNDRET_BOX_TOP] + 22), resEvents_[vv].img, 0, -1);
                }
                else
                {
                    textLay_.Draw(g, vu[WNDRET_BOX_LEFT] + 8, vu[WNDRET_BOX_TOP] + 14);
                }
                surface.GameView.AddTouch(2, TouchOption.Create(2));
            }
            else if (type_ == 7)
            {
                // Type 7 uses fixed coordinates centered on x = 120. The outer frame is 196 by 183
                // at (22, 29), and the 178 by 164 inner panel starts 13 pixels lower.
                int vw = 196;
                int vx = 183;
                int vy = 120 - vx / 2;
                int vz = 120 - vw / 2;
                int wa = Graphics.GetColorOfRGB(34, 34, 34);
                int wb = Graphics.GetColorOfRGB(179, 179, 179);
                int wc = Graphics.GetColorOfRGB(0, 162, 24);
                AppData.FillRect3(g, vz, vy, vw, vx, wa, wb, wc);
                AppData.DrawGradation(g, vz + 3, vy + 3, vw - 6, vx - 5, Graphics.GetColorOfRGB(0, 89, 15), Graphics.GetColorOfRGB(0, 151, 13));
                int wd = 178;
                int we = 164;
                int wf = 120 - wd / 2;
                int wg = vy + 13;
                int wh = wg + we;
                int wi = Graphics.GetColorOfRGB(96, 108, 105);
                int wj = Graphics.GetColorOfRGB(202, 214, 205);
                int wk = Graphics.GetColorOfRGB(247, 253, 247);
                int wl = Graphics.GetColorOfRGB(104, 134, 212);
                AppData.FillRect3(g, wf, wg, wd, we, wi, wj, wk);
                g.SetColor(wl);
                g.DrawRect(wf + 5, wg + 3, wd - 10 - 1, we - 6 - 2);
                int wm = 0;
                if (pagesNum_ > 1)
                {
                    wm = WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
                }
                // The page arrows get touches with codes 16 and 18 only while this form is on top,
                // and they bob by frame_ % 20 / 5.
                if (apdat_.IsTopForm(this))
                {
                    surface.GameView.AddTouch(g, 1, 44 - frame_ % 20 / 5, vy + 35, apdat_.resCom_.seb[9], 3, 16);
                    surface.GameView.AddTouch(g, 1, 193 + frame_ % 20 / 5, vy + 35, apdat_.resCom_.seb[9], 1, 18);
                }
                g.SetColor(Graphics.GetColorOfRGB(246, 245, 243));
                // The title line replaces <name> in text_ with save_.strs[0] before drawing it at
                // x = 120.
                g.DrawString(kairo.unity.util.StringUtil.Replace(text_, "<name>", apdat_.save_.strs[0]), 120f, vy + 29, 2);
                // textLay_ receives page_ * 108 as its third argument. The footer prints page_ + 1
                // over pagesNum_, for example 2/3 when page_ is 1.
                textLay_.Draw(g, wf + 10, wg + 37, page_ * 18 * 6);
                g.SetColor(Graphics.GetColorOfRGB(39, 56, 84));
                g.DrawString((page_ + 1) + "/" + pagesNum_, 120f, wh - 20, 2);
                surface.GameView.AddTouch(2, TouchOption.Create(2));
            }
            else
            {
                // Type 8 returns without drawing or registering any touch.
                if (type_ == 8)
                {
                    return;
                }
                // Types 10 and TYPE_BUILD_GROUP_LIST share the build screen. It has category tabs
                // along the top, a scrollable grid of 95 by 58 cells on a 103 by 70 pitch starting
                // at y = 35, and a description box at the bottom.
                if (type_ == 10 || type_ == TYPE_BUILD_GROUP_LIST)
                {
                    DrawWindowFull(g, null, 0, 0);
                    int wn = 35;
                    // wo centers the grid. With numMaxViewW_ = 2 the grid is 103 * 2 - 8 = 198
                    // wide, so on a 240 view wo = (240 - 198) / 2 - 5 = 16.
                    int wo = (VIEW_W - (103 * numMaxViewW_ - 8)) / 2 - 5;
                    int wp = numMaxViewH_;
                    int wq = 4;
                    string[] wr = ChipModel.CATEGORY_NAME;
                    int[] ws = new int[] { 0, 1, 2 };
                    // Each tab is VIEW_W / CATEGORY_NAME.Length wide and 30 tall, drawn from last
                    // to first. Tabs other than buildCategory_ use render mode (0, 128, 127) for
                    // their box, and it is reset to (0, 255, 0) right after.
                    int wt = VIEW_W / wr.Length;
                    int wu = 30;
                    for (int wv = ws.Length - 1; wv >= 0; wv--)
                    {
                        int ww = wv * wt;
                        int wx = 0;
                        int wy = Graphics.GetColorOfRGB(198, 242, 213);
                        if (wv != buildCategory_)
                        {
                            g.SetRenderMode(0, 128, 127);
                        }
                        int[] wz = AppData.DrawGradationBox(g, ww, wx, wt, wu,
                            Graphics.GetColorOfRGB(63, 39, 16), Graphics.GetColorOfRGB(198, 115, 6),
                            Graphics.GetColorOfRGB(207, 136, 47), Graphics.GetColorOfRGB(131, 86, 43), 0f);
                        if (wv != buildCategory_)
                        {
                            g.SetRenderMode(0, 255, 0);
                        }
                        // Indices beyond the category names get only the box, with no touch or
                        // label.
                        if (wv >= wr.Length)
                        {
                            continue;
                        }
                        // A category with no entries gets no touch and shows the placeholder name.
                        // Otherwise it reports 327680 | index when tapped and shows its entry
                        // count at its upper right.
                        if (buildList_[wv].Length > 0)
                        {
                            surface.GameView.AddTouch(g, 33, wz[0], wz[1], wz[2], wz[3], 327680 | wv, TouchOption.Create().Margin(0, 0, 0, 0));
                        }
                        int xa = AppData.COLOR_WHITE;
                        if (wv != buildCategory_)
                        {
                            xa = AppData.COLOR_WHITE;
                        }
                        string xb = wr[wv];
                        if (buildList_[wv].Length == 0)
                        {
                            xb = LT("？？？");
                        }
                        TextLayout.Draw(g, xb, wz[0] + 4 + 8, wz[1] + 4, wz[2] - 8 - 3, wz[3] - 8 + 4, xa, 0, 34);
                        apdat_.resCom_.seb[130].DrawFrame(g, wz[0] + 4, wz[1] + 7, apdat_.resCom_.img, wv, -1);
                        bool xc = false;
                        // Only type 10 looks for new models. A tab's badge shows when an available
                        // chip model (state_ 1) of that category has new_ set, and loopCounter_ %
                        // 20 / 10 shows it for 10 counts out of every 20.
                        if (type_ == 10)
                        {
                            for (int xd = 0; xd < apdat_.chipModels_.Length; xd++)
                            {
                                if (apdat_.chipModels_[xd] == null)
                                {
                                    continue;
                                }
                                if (apdat_.chipModels_[xd].state_ != 1)
                                {
                                    continue;
                                }
                                if (apdat_.chipModels_[xd].new_ && apdat_.chipModels_[xd].category_ == ws[wv])
                                {
                                    xc = true;
                                    break;
                                }
                                if (xc)
                                {
                                    break;
                                }
                            }
                        }
                        if (xc)
                        {
                            int xe = 0;
                            if (loopCounter_ % 20 / 10 == 0)
                            {
                                apdat_.resCom_.seb[45].DrawFrame(g,
                                (wz[0] + 1), wz[1] + 1, apdat_.resCom_.img, xe, -1);
                            }
                        }
                        if (buildList_[wv].Length > 0)
                        {
                            apdat_.DrawNumImage(g, 8, string.Empty, buildList_[wv].Length,
                                string.Empty, wz[0] + wt, wz[1] + 1, 0, 4);
                        }
                    }
                    // xi is the content height, 70 per line minus the 4-pixel trailing gap. The
                    // scrollbar is drawn only when there are more elements than the numMaxViewW_
                    // by numMaxViewH_ visible cells.
                    ScrollList(66, wq, false, false);
                    int xf = 0;
                    int xg = listViewH_;
                    int xh = GetLinesNum();
                    int xi = xh * 70 - 4;
                    if (numElements_ > numMaxViewW_ * numMaxViewH_)
                    {
                        apdat_.DrawVerticalScroll00(g, wo + (numMaxViewW_ * 103 - 8) + 3, wn,
                            8, xg + xf, -touchScroll_, xi, xg);
                    }
                    // The clip spans the full width and starts 5 pixels above the list top, so
                    // cell content drawn slightly above a cell, such as the price, stays visible
                    // on the first row.
                    g.ClipRect(0f, wn - 5, VIEW_W, listViewH_ + 5, true);
                    // While CheckFirstTouch(17) is true, the drag area is a 2000 by 2000 square
                    // around the origin with flag 32. Otherwise it covers only the grid width plus
                    // 20 by the list height, with flag 1.
                    if (view_.CheckFirstTouch(17))
                    {
                        surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
                    }
                    else
                    {
                        surface.GameView.AddTouch(g, 17, wo, wn, 103 * numMaxViewW_ + 20, xg, 0, TouchOption.Drag(1, 1).Flag(1));
                    }
                    // xj and xk start as a default label and empty text, and the selected cell
                    // replaces them. The bottom box shows xj in blue above xk.
                    string xj = LT("2回ﾀｯﾁすると詳細が見れます");
                    string xk = string.Empty;
                    for (int xl = 0; xl < numElements_; xl++)
                    {
                        // Rows more than one row outside scrollValue_ to scrollValue_ +
                        // numMaxViewH_ are skipped. For example, with scrollValue_ 3 and 3 visible
                        // rows, rows 2 to 7 are drawn.
                        if (xl / numMaxViewW_ < scrollValue_ - 1 || xl / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
                        {
                            continue;
                        }
                        int xm = wo + xl % numMaxViewW_ * 103;
                        // touchScroll_ offsets every row so the cells follow a drag. Indices past
                        // the current category's list draw nothing but still register their cell
                        // touch.
                        int xn = wn + xl / numMaxViewW_ * 70 + touchScroll_;
                        int xo = xm;
                        int xp = xn;
                        int xq = Graphics.GetColorOfRGB(222, 243, 239);
                        if (select_ == xl)
                        {
                            xq = AppData.COLOR_LIGHT_YELLOW;
                        }
                        if (xl < buildList_[buildCategory_].Length)
                        {
                            int[] xr = buildList_[buildCategory_][xl];
                            int xs = -1;
                            int xt = -1;
                            ChipModel xu = null;
                            // xr[0] values of -1 and -2 are special entries with fixed icons,
                            // frames 1 and 0 of resCom_ sprite 24, and fixed descriptions. Any
                            // other entry names a chip model through xr[1].
                            if (xr[0] == -1)
                            {
                                int[] xv = apdat_.DrawBuildBack(g, xo, xp, 95, 58, select_ == xl, true);
                                int xw = xp + 28;
                                apdat_.resCom_.seb[24].DrawFrame(g, xo + 13 + 1, xw, apdat_.resCom_.img, 1, -1);
                                if (select_ == xl)
                                {
                                    xj = LT("撤去");
                                    xk = LT("施設を撤去します。");
                                }
                            }
                            else if (xr[0] == -2)
                            {
                                int[] xx = apdat_.DrawBuildBack(g, xo, xp, 95, 58, select_ == xl, true);
                                int xy = xp + 28;
                                apdat_.resCom_.seb[24].DrawFrame(g, xo + 13 + 1, xy, apdat_.resCom_.img, 0, -1);
                                if (select_ == xl)
                                {
                                    xj = LT("配置換え");
                                    xk = LT("施設を移動します。\n施設ごとに費用が異なります。");
                                }
                            }
                            else
                            {
                                xu = apdat_.chipModels_[xr[1]];
                                if (select_ == xl)
                                {
                                    xj = xu.name_;
                                    xk = xu.explain_;
                                }
                                xt = xu.GetPrice();
                                // xz decides whether the cell is drawn as available, and it can
                                // turn false only in type 10. It does so for a unique model with
                                // none left in haveChipModels_, or for a price above the current
                                // money.
                                bool xz = true;
                                if (type_ == 10)
                                {
                                    if (xu.Check(ChipModel.FLAG_UNIQUE))
                                    {
                                        int ya = apdat_.haveChipModels_[xr[1]];
                                        if (ya == 0)
                                        {
                                            xz = false;
                                        }
                                    }
                                    if (apdat_.GetMoney() < xu.GetPrice())
                                    {
                                        xz = false;
                                    }
                                }
                                // Models 19, 17, 266, 18, 78 and 1 use icon frames 3, 4, 9, 5, 6
                                // and 2 of resCom_ sprite 24, dimmed by the same render-mode
                                // switch when unavailable. All other models go through
                                // DrawChipModelPanel, and type_ 16 models add a mark that blinks
                                // with update_.
                                if (xu.id_ == 19)
                                {
                                    int[] yb = apdat_.DrawBuildBack(g, xo, xp, 95, 58, select_ == xl, xz);
                                    int yc = xp + 28;
                                    if (!xz)
                                    {
                                        g.SetRenderMode(0, 128, 127);
                                    }
                                    apdat_.resCom_.seb[24].DrawFrame(g, xo + 13 + 1, yc, apdat_.resCom_.img, 3, -1);
                                    if (!xz)
                                    {
                                        g.SetRenderMode(0, 255, 0);
                                    }
                                }
                                else if (xu.id_ == 17)
                                {
                                    int[] yd = apdat_.DrawBuildBack(g, xo, xp, 95, 58, select_ == xl, xz);
                                    int ye = xp + 28;
                                    if (!xz)
                                    {
                                        g.SetRenderMode(0, 128, 127);
                                    }
                                    apdat_.resCom_.seb[24].DrawFrame(g, xo + 13 + 1, ye, apdat_.resCom_.img, 4, -1);
                                    if (!xz)
                                    {
                                        g.SetRenderMode(0, 255, 0);
                                    }
                                }
                                else if (xu.id_ == 266)
                                {
                                    int[] yf = apdat_.DrawBuildBack(g, xo, xp, 95, 58, select_ == xl, xz);
                                    int yg = xp + 28;
                                    if (!xz)
                                    {
                                        g.SetRenderMode(0, 128, 127);
                                    }
                                    apdat_.resCom_.seb[24].DrawFrame(g, xo + 13 + 1, yg, apdat_.resCom_.img, 9, -1);
                                    if (!xz)
                                    {
                                        g.SetRenderMode(0, 255, 0);
                                    }
                                }
                                else if (xu.id_ == 18)
                                {
                                    int[] yh = apdat_.DrawBuildBack(g, xo, xp, 95, 58, select_ == xl, xz);
                                    int yi = xp + 28;
                                    if (!xz)
                                    {
                                        g.SetRenderMode(0, 128, 127);
                                    }
                                    apdat_.resCom_.seb[24].DrawFrame(g, xo + 13 + 1, yi, apdat_.resCom_.img, 5, -1);
                                    if (!xz)
                                    {
                                        g.SetRenderMode(0, 255, 0);
                                    }
                                }
                                else if (xu.id_ == 78)
                                {
                                    int[] yj = apdat_.DrawBuildBack(g, xo, xp, 95, 58, select_ == xl, xz);
                                    int yk = xp + 28;
                                    if (!xz)
                                    {
                                        g.SetRenderMode(0, 128, 127);
                                    }
                                    apdat_.resCom_.seb[24].DrawFrame(g, xo + 13 + 1, yk, apdat_.resCom_.img, 6, -1);
                                    if (!xz)
                                    {
                                        g.SetRenderMode(0, 255, 0);
                                    }
                                }
                                else if (xu.id_ == 1)
                                {
                                    int[] yl = apdat_.DrawBuildBack(g, xo, xp, 95, 58, select_ == xl, xz);
                                    int ym = xp + 28;
                                    if (!xz)
                                    {
                                        g.SetRenderMode(0, 128, 127);
                                    }
                                    apdat_.resCom_.seb[24].DrawFrame(g, xo + 13 + 1, ym, apdat_.resCom_.img, 2, -1);
                                    if (!xz)
                                    {
                                        g.SetRenderMode(0, 255, 0);
                                    }
                                }
                                else
                                {
                                    DrawChipModelPanel(g, xo, xp, 95, 58, xu.id_, -1, true, xz, select_ == xl, false);
                                    if (xu.type_ == 16 && update_ / 10 % 2 == 0)
                                    {
                                        apdat_.resCom_.seb[24].DrawFrame(g, xo + 13, xp + 20, apdat_.resCom_.img, 7, -1);
                                    }
                                }
                                if (type_ == 10)
                                {
                                    // The price uses number style 20, or 22 when money is short.
                                    // It is drawn just right of the cell, and a blinking badge
                                    // marks models with new_ set.
                                    int yn = 20;
                                    if (apdat_.GetMoney() < xu.GetPrice())
                                    {
                                        yn = 22;
                                    }
                                    apdat_.DrawNumMoneyImage(g, yn, string.Empty, xu.GetPrice(), string.Empty, xo + 95 + 3, xp - 2, 0, 4);
                                    if (xu.new_)
                                    {
                                        int yo = 0;
                                        if (loopCounter_ % 20 / 10 == 0)
                                        {
                                            apdat_.resCom_.seb[45].DrawFrame(g, xo - 3,
                                            (xp - 3), apdat_.resCom_.img, yo, -1);
                                        }
                                    }
                                    // Unique models also show the held count as ':' followed by
                                    // the number, in style 4, or style 9 when none are held.
                                    if (xu.Check(ChipModel.FLAG_UNIQUE))
                                    {
                                        int yp = apdat_.haveChipModels_[xr[1]];
                                        yn = 4;
                                        if (yp == 0)
                                        {
                                            yn = 9;
                                        }
                                        apdat_.DrawNumImage(g, yn, ":" + yp, xo + 95 + 3, xp + 58 - 3 + 6, 0, 68);
                                    }
                                    xs = xu.GetWidthNum();
                                    if (xu.GetWidthNum() < xu.GetHeightNum())
                                    {
                                        xs = xu.GetHeightNum();
                                    }
                                }
                                else if (type_ == TYPE_BUILD_GROUP_LIST)
                                {
                                    // In the group list, xr[0] replaces <0> in the label template.
                                    // Devices where IsWeakDrawDevice is true get a shadowed label
                                    // instead of the bold one.
                                    int yq = xr[0];
                                    string yr = kairo.unity.util.StringUtil.Replace(LT("設置<0>"), java.lang.JString.ValueOf(yq));
                                    if (AppData.IsWeakDrawDevice())
                                    {
                                        AppData.DrawStringShadow(g, yr, xo + 95 + 5, xp - 2, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 4, 9);
                                    }
                                    else
                                    {
                                        AppData.DrawStringBold(g, yr, xo + 95 + 5, xp - 2, AppData.COLOR_BLACK, AppData.COLOR_WHITE, 4, 9);
                                    }
                                }
                            }
                            // Guide arrows follow an else-if chain over yuudouTextData_ 0, 3, 12
                            // and 5, which mark models 19, 17 and 18 or type 16 models. The first
                            // active entry wins even when this cell is not its model, and then no
                            // arrow is drawn. The check on entry 12 does not test type_, and with
                            // none active the arrow marks the selected cell.
                            if (type_ == 10 && apdat_.yuudouTextData_[0].state_ == 1)
                            {
                                if (xu != null && xu.id_ == 19)
                                {
                                    apdat_.resCom_.seb[0].Draw(g, xm + 95, xn + 29 + 6, apdat_.resCom_.img, -1);
                                }
                            }
                            else if (type_ == 10 && apdat_.yuudouTextData_[3].state_ == 1)
                            {
                                if (xu != null && xu.id_ == 17)
                                {
                                    apdat_.resCom_.seb[0].Draw(g, xm + 95, xn + 29 + 6, apdat_.resCom_.img, -1);
                                }
                            }
                            else if (apdat_.yuudouTextData_[12].state_ == 1)
                            {
                                if (xu != null && xu.id_ == 18)
                                {
                                    apdat_.resCom_.seb[0].Draw(g, xm + 95, xn + 29 + 6, apdat_.resCom_.img, -1);
                                }
                            }
                            else if (type_ == 10 && apdat_.yuudouTextData_[5].state_ == 1)
                            {
                                if (xu != null && xu.type_ == 16)
                                {
                                    apdat_.resCom_.seb[0].Draw(g, xm + 95, xn + 29 + 6, apdat_.resCom_.img, -1);
                                }
                            }
                            else if (xl == select_)
                            {
                                apdat_.resCom_.seb[0].Draw(g, xm + 95, xn + 29 + 6, apdat_.resCom_.img, -1);
                            }
                        }
                        // Every index that passes the row check registers its cell touch through
                        // AddScrollListTouch, with the list top wn and height xg, including
                        // indices past the category's list.
                        AddScrollListTouch(g, xo, xp, 95, 58, wn, xg, xl, 21);
                    }
                    g.PopClip();
                    string ys = "<co=0,0,255>" + xj + "</co>\n" + xk;
                    // The description box is placed 60 pixels right of the left edge of the
                    // centered 240-wide strip, 41 pixels above the bottom, with text in font size
                    // 8.
                    int[] yt = apdat_.DrawBottomBox(g, (VIEW_W - 240) / 2 + 60, VIEW_H - 42 + 1);
                    g.PushFont(8);
                    TextLayout.Draw(g, ys, yt[0] + 3, yt[1] + 2, yt[2] - 6, yt[3] - 4, AppData.COLOR_BLACK, 1, 17);
                    g.PopFont();
                }
                else
                {
                    // Every type not handled above, apart from 8, is drawn by _draw2.
                    _draw2(g);
                }
            }
        }
    }
}
