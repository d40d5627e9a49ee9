/*
 * Placement, drawing, visibility and scripting for a Human. UpdatePaintInfo turns the current
 * state, visit, group links and vehicle into the shared paintInfo_[0] array: slot 0 is the paint
 * count, 2 the depth-sort key, 3 the seb (-1 means hidden), 4 the frame, and 5 and 6 the screen
 * position. It also stores the head position fields. GetBoundingRect reads that array and
 * headOffY_ is used by DrawHumanScale, so both depend on an earlier UpdatePaintInfo call.
 * ChangeState reseeds seed_, which picks the visit animation, and the AddCommand* helpers encode
 * script commands as int arrays whose first element is the opcode.
 */
using System;

using kairo.unity;

using main;
using data;
using java.util;
namespace game
{
    public partial class Human{
    /// <summary>
    /// Picks a tile next to one of the buildings for a walk target, or returns null when the list
    /// is empty or nothing qualifies. Buildings, structure rows and columns are each scanned from a
    /// random start and wrapped, so each is tried once. A tile qualifies when CheckLot accepts it
    /// and no other human of the same group has its queueXi_/queueYi_ there. home_ is read for
    /// every building, so it must be set.
    /// </summary>
    public MapChip GetRandomDoubutsuWalk(java.util.Vector<Building> list, int[][][] nodeMap){
        if(list.Size()==0){
            return null;
        }

        // Only humans of the same kind block a tile: residents and customers by default, or
        // animals when type_ is 2.
        java.util.Vector<Human> huma=apdat_.residents_customers_;
        if(type_==2){
            huma=apdat_.animals_;
        }
        int start=AppData.Random(list.Size());
        for(int ii=0;ii<list.Size();ii++){
            // Wraps the scan: start 3 with 5 buildings visits 3, 4, 0, 1, 2.
            int wi=(start+ii+list.Size())%list.Size();
            Building building_=list.ElementAt(wi);

            // This compares references, so a building qualifies only if it shares the exact
            // hatake_ object with home_, including when both are null.
            if(home_.hatake_!=building_.hatake_){
                continue;
            }

            data.ChipModel cm_=building_.GetModel();
            if(cm_==null){
                continue;
            }
            bool check_=false;
            int start2=AppData.Random(cm_.structure_.Length);
            for(int s=0;s<cm_.structure_.Length;s++){
                int yj=(s+start2+cm_.structure_.Length)%cm_.structure_.Length;
                int start3=AppData.Random(cm_.structure_[yj].Length);
                for(int jkj=0;jkj<cm_.structure_[yj].Length;jkj++){
                    int s2=(jkj+start3+cm_.structure_[yj].Length)%cm_.structure_[yj].Length;
                    // The footprint extends left and up from the anchor. For a building at (10,7),
                    // column 2 of row 1 gives tile (8,6).
                    int li=building_.xi_-s2;
                    int lj=building_.yi_-yj;

                    if(!map_.CheckLot(li,lj)){
                        continue;
                    }
                    // The flag is set and then cleared if another human is queued there. The break
                    // only leaves the human loop, so the next cell is still tried.
                    check_=true;
                    for(int i=0;i<huma.Size();i++){
                        Human o=huma.ElementAt(i);
                        if(o==this){
                            continue;
                        }
                        if(o.queueXi_==li && o.queueYi_==lj){
                            check_=false;
                            break;
                        }
                    }
                    if(check_){
                        // mapchips_ is indexed row first, as [y][x].
                        return map_.mapchips_[lj][li];
                    }
                }
            }
        }

        return null;
    }


    /// <summary>
    /// Returns the rectangle for the last computed pose. It reads seb slot 3, position slots 5 and
    /// 6, and frame slot 4 from paintInfo_, plus the character scale. When the human rides a
    /// vehicle whose sebHuman_ is -1, the vehicle resource replaces the body resource, matching the
    /// seb that UpdatePaintInfo chose in that case.
    /// </summary>
    public int[] GetBoundingRect(){
      data.Character character_=GetCharacter();

      kairo.unity.ui.ResourceManager body_=apdat_.GetBodyResource(characterIndex_);
        if (IsRideVehicle()){
                VehicleData vehicleData_=GetVehicle();
                if(GetVehicle().sebHuman_==-1 ){
                    body_=apdat_.resVehicle_;
                }
        }

        // This guarded call only logs the paint slots, state and type when the lookup throws. Its
        // result is discarded, and the same call below runs unguarded, so the exception still
        // reaches the caller.
        try{
        int[] resultseb_= apdat_.GetBRectSebScale(body_.seb[paintInfo_[0][3]],
            paintInfo_[0][5],paintInfo_[0][6],paintInfo_[0][4],character_.GetScale());
        }catch(Exception e){
            kairo.unity.util.Log.Info("### seb "  +
             paintInfo_[0][3] + "  "
            + paintInfo_[0][4] + " "
            + paintInfo_[0][4] + " "
            + state_+ " "
            + type_);

        }


        int[] result_= apdat_.GetBRectSebScale(body_.seb[paintInfo_[0][3]],
            paintInfo_[0][5],paintInfo_[0][6],paintInfo_[0][4],character_.GetScale());
        return result_;
    }

    /// <summary>
    /// Looks up the given seb in the vehicle resource at (x,y), passing 0 as the last argument of
    /// GetBRectSeb.
    /// </summary>
    public int[] GetVehicleBoundingRect(int x, int y, int seb, int frame){
      kairo.unity.ui.ResourceManager body_=apdat_.resVehicle_;
      int[] result_= apdat_.GetBRectSeb(body_.seb[seb],x,y,0);
      return result_;
    }

    /**
     * updatePaintInfo()が呼ばれた際に、描画に必要な情報をpaintInfo_に格納するようにしてください。
     * そして、DrawCharacterでは、updatePaintInfoで格納した情報を元に、人の描画するようにお願いします。
     * offsetXは、カメラの位置です。
     */
    public void UpdatePaintInfo(int offsetX,int offsetY){
      // The whole computation sits in one try block. On any exception the state, seb, vehicle
      // flag, name and visit model name are logged, and whatever slots were already written stay
      // in paintInfo_. eye_ is reset here and is later read by DrawHumanScale.
      try{
        eye_ = -1;
        data.Character character_=GetCharacter();

        kairo.unity.ui.ResourceManager body_=apdat_.GetBodyResource(characterIndex_);
        // Locals hold the values a group owner may override, so the human's own frame_, dir_ and
        // state_ stay unchanged.
        int paintnum=1;
        int drawx=GetDrawX();
        int drawy=GetDrawY();
        int scale=100;
        int offY=character_.offY_;
        int frame=frame_;
        int dir=dir_;
        int state=state_;
        Building visit=visit_;
        MapChip mapChip_=map_.GetMapChip(x_,y_);
        data.ChipModel chipModel_=mapChip_.GetModel();

        // The outer test limits this block to groupType_ 1. Copying the owner's values happens
        // only when an owner exists. The offsets below still apply to an owner, which has
        // groupChildren_ set.
        if(groupType_==1){
        if (groupType_==1 && groupOwner_!=null ){
          //同じ車両に乗っていたら、座標合わせる
          frame=groupOwner_.frame_;
          state=groupOwner_.state_;
          dir=groupOwner_.dir_;
          drawx=groupOwner_.GetDrawX();
          drawy=groupOwner_.GetDrawY();
          visit=groupOwner_.visit_;

        }
        // The else-if branches below belong to this test. At a type_ 17 visit the pair is split
        // vertically by 4 pixels, in opposite directions for owner and child. Elsewhere they are
        // split 4 pixels horizontally and 1 vertically. For dir 0 the owner moves by (-4,-1) and
        // the child by (+4,+1), so they do not overlap.
        if((state==2 || state==STATE_VISIT_SYOUHIN)
          && visit!=null && visit.GetModel().type_==17){
            //休憩所の看板なら向きを修正する
            if(groupChildren_!=null){
              if(dir==0 || dir==1){
                drawy-=4;
              }else{
                drawy+=4;
              }
            //小さく下に表示
          }else if(groupOwner_!=null){
              if(dir==0 || dir==1){
                drawy+=4;
              }else{
                drawy-=4;
              }
            //小さく上に表示
          }
      }else if(groupChildren_!=null){
        if(dir==0 || dir==3){
          drawx-=4;
        }else{
          drawx+=4;
        }

        if(dir==0 || dir==1){
          drawy-=1;
        }else{
          drawy+=1;
        }


    }else if(groupOwner_!=null){

        if(dir==0 || dir==3){
          drawx+=4;
        }else{
          drawx-=4;
      }
        if(dir==0 || dir==1){
          drawy+=1;
        }else{
          drawy-=1;
        }

    }
} //グループならここまで


      // ins is the stored array itself, so every write lands directly in paintInfo_[0].
      int[] ins=paintInfo_[0];
      ins[1]=-1;
      ins[0]=1;//paintnum
      // position
      ins[5]=drawx+offsetX;
      ins[6]=drawy+offsetY;
      // The default depth key is y_ plus z_. The branches below replace it depending on the visit
      // or tile.
      ins[2]=(int)(y_+z_);
      // At a type_ 2 visit the depth is pinned to the visit chip's drawY_+12. The owner and child
      // get +1 and +2 in an order that depends on dir, so their draw order flips with facing.
      if((state==2 || state==STATE_VISIT_SYOUHIN)
        && visit!=null && visit.GetModel().type_==2 ){
            int wy = visit.GetMapChip().drawY_+12;
            ins[2]=wy+2;
          if(groupChildren_!=null){
            if(dir==0 || dir==1){
              ins[2]=wy+1;
            }else{
              ins[2]=wy+2;
            }
          }else if(groupOwner_!=null){
              if(dir==0 || dir==1){
                ins[2]=wy+2;
              }else{
                ins[2]=wy+1;
              }
          }
      }else if(chipModel_==null){
            // With no model on the tile, the key is halfway between the chip's drawY_ and y_. For
            // example, drawY_ 100 and y_ 110 give 105.
            ins[2]=mapChip_.drawY_+ (int)(((y_) -mapChip_.drawY_)/2f);
      }else if(chipModel_.type_==4 ){
            //入口系
            ins[2]=mapChip_.drawY_+ (int)(((y_) -mapChip_.drawY_)/2f);
      }else if(state!=2 && state!=STATE_VISIT_SYOUHIN ){
            if(chipModel_!=null && chipModel_.michiZidou_==-1 ){
              // The midpoint is taken from drawY_+12 instead. For example, drawY_ 100 and y_ 120
              // give 112 + 4 = 116.
              ins[2]=mapChip_.drawY_ + 12+(int)(((y_)-(mapChip_.drawY_ +12))/2f);

            }else{
              ins[2]=mapChip_.drawY_+ (int)(((y_) -mapChip_.drawY_)/2f);
              if(script_.Size()>0){
                int[] script=(int[])script_.FirstElement();
                // When the first pending command is opcode 9, the one AddCommandQueue builds, the
                // plain y_+z_ key is restored.
                if(script[0]==9){
                  ins[2]=(int)(y_+z_);
                }
              }
            }
            //通路にキャストやお客さまならZソートはy座標で
      }

        // Members are keyed one above or below the owner's stored key. That key is whatever the
        // owner's most recent UpdatePaintInfo wrote.
        if(groupType_==1 && groupOwner_!=null){
          if(dir==0 || dir==1){
            ins[2]=groupOwner_.paintInfo_[0][2]+1;
          }else{
            ins[2]=groupOwner_.paintInfo_[0][2]-1;
          }
        }
        if(type_==2 && groupOwner_!=null){
          ins[2]++;
        }
        if(type_==3 && GetVehicle().id_ == 0 ){
          ins[2]+=24;
        }

      // dir
      ins[3]=0+dir;
      // frame
      ins[4]=frame_;

      // A nonzero override skips every state-based choice below, including the product poses.
      // ChangeState resets it to -1.
      if(overwriteSeb_!=-1){
        ins[3]=overwriteSeb_;
      }else{
        // When visiting, GetModel(true) supplies the model, its dir_ replaces the facing unless it
        // is -1, and seb 8+dir is the base pose.
        if(state==2 && visit!=null ){
          //headTopY_のoffset対応に注意
          chipModel_=visit.GetModel(true);
          if(chipModel_!=null && chipModel_.dir_!=-1){
            dir=chipModel_.dir_;
          }
          ins[3]=8+dir;

          // For model types 11 and 12 the human is moved by the offset between the chip seb's
          // third-from-last and last layers, using sprite fields 6 and 7 of frame 0.
          if(chipModel_.type_==11){
            int[] centerPos=apdat_.resChip_.seb[chipModel_.seb_].GetSprite(0,apdat_.resChip_.seb[chipModel_.seb_].GetLayersNum()-1);
            int[] headPos=apdat_.resChip_.seb[chipModel_.seb_].GetSprite(0,apdat_.resChip_.seb[chipModel_.seb_].GetLayersNum()-3);

            ins[5]=drawx+offsetX+headPos[6]-centerPos[6];
            ins[6]=drawy+offsetY+headPos[7]-centerPos[7];

            if(chipModel_.visitAnime_.Length>0){
              int visit_anime_index=seed_%chipModel_.visitAnime_.Length;
              // seed_dir is seed_ rounded down to even, so the facing turns by 0 or 2. For
              // example, seed_ 6 with dir 1 gives (1+6)%4 = 3.
              int seed_dir=(seed_/2)*2;
              VisitAnimeData vad=apdat_.visitAnimeData_[chipModel_.visitAnime_[visit_anime_index]];

              ins[3]=vad.sebHuman_+(dir+seed_dir)%4;
              ins[4]=frame_;
            }
            //窓ならここまで

      }else if(chipModel_.type_==12 ){
        int[] centerPos=apdat_.resChip_.seb[chipModel_.seb_].GetSprite(0,apdat_.resChip_.seb[chipModel_.seb_].GetLayersNum()-1);
        int[] headPos=apdat_.resChip_.seb[chipModel_.seb_].GetSprite(0,apdat_.resChip_.seb[chipModel_.seb_].GetLayersNum()-3);

        ins[5]=drawx+offsetX+headPos[6]-centerPos[6];
        ins[6]=drawy+offsetY+headPos[7]-centerPos[7];

        if(chipModel_.visitAnime_.Length>0){
          int visit_anime_index=seed_%chipModel_.visitAnime_.Length;
          int seed_dir=(seed_/2)*2;
          VisitAnimeData vad=apdat_.visitAnimeData_[chipModel_.visitAnime_[visit_anime_index]];

          ins[3]=vad.sebHuman_+(dir+seed_dir)%4;
          ins[4]=frame_;
        }
        //ドアならここまで
  }else if(chipModel_.id_==190){
    int t=frame_;
    // The frame is clamped to the chip seb's last frame so the layer lookups below stay in range.
    if(t>=apdat_.resChip_.seb[chipModel_.seb_].GetMaxFrame()){
        t=apdat_.resChip_.seb[chipModel_.seb_].GetMaxFrame()-1;
    }
    int[] centerPos=apdat_.resChip_.seb[chipModel_.seb_].GetSprite(t,
      apdat_.resChip_.seb[chipModel_.seb_].GetLayersNum()-1);
    int[] headPos=apdat_.resChip_.seb[chipModel_.seb_].GetSprite(t
    ,apdat_.resChip_.seb[chipModel_.seb_].GetLayersNum()-3);

    ins[5]=drawx+offsetX+headPos[6]-centerPos[6];
    ins[6]=drawy+offsetY+headPos[7]-centerPos[7];

    // Facing comes from field 1 of the head layer. A value of -3 gives dir 2, which sorts one unit
    // behind the visit chip's depth; other facings sort 3 units ahead.
    dir=headPos[1]*-1 -1;
    if(dir==2 || dir==3){
      int datay=visit.GetMapChip().drawY_+12
      +visit.GetMapChip().GetZSortDepthOffset(visit.GetFrame(),-1);
      ins[2]=datay-1;
    }else{
      int datay=visit.GetMapChip().drawY_+12
      +visit.GetMapChip().GetZSortDepthOffset(visit.GetFrame(),-1);
      ins[2]=datay+3;
    }

    if(chipModel_.visitAnime_.Length>0){
      int visit_anime_index=seed_%chipModel_.visitAnime_.Length;
      dir=headPos[1]*-1 -1;
      VisitAnimeData vad=apdat_.visitAnimeData_[chipModel_.visitAnime_[visit_anime_index]];

      ins[3]=vad.sebHuman_+dir;
      ins[4]=t;
    }
}else{
  //headTopY_のoffset対応に注意
  if(chipModel_!=null && !chipModel_.Check(ChipModel.FLAG_EXPOSURE)){
    ins[3]=-1;
    if (chipModel_.type_==13 &&  visit != null && visit.humans_.FirstElement() == this && type_ ==2){
      dir=visit.GetFrame()==0 ? 2: 1;
      if(!character_.Check(32))
      {
      ins[3]=316+dir;
      }else{
      ins[3]=300+dir;
      }

      ins[6]-=6;

      ins[2]=mapChip_.drawY_+ (int)(((y_-6) -mapChip_.drawY_)/2f);
    }
  }
  // After frame 20 the seed-chosen visit animation takes over, with its frame counted from 0. For
  // example, frame_ 23 shows frame 3.
  if(chipModel_.visitAnime_.Length>0 && frame_ > 20 ){
    int visit_anime_index=seed_%chipModel_.visitAnime_.Length;
    VisitAnimeData vad=apdat_.visitAnimeData_[chipModel_.visitAnime_[visit_anime_index]];

    ins[3]=vad.sebHuman_+dir;
    ins[4]=frame_-20;
  }
}
        }else if(state==STATE_VISIT_SYOUHIN && visit!=null ){
          chipModel_=visit.GetModel(true);
          if(chipModel_!=null && chipModel_.dir_!=-1 ){
            dir=chipModel_.dir_;
          }

          ins[3]=8+dir;

          if(chipModel_!=null && !chipModel_.Check(ChipModel.FLAG_EXPOSURE) ){
            ins[3]=-1;
          }
          data.SyouhinData syouhin=null;
          // A product's own animation wins over the model's, but only while syouhinState_ is 0 and
          // the first product's visitAnime_ is set.
          if(syouhinState_==0 && syouhins_.Size()>0){
            syouhin=syouhins_.ElementAt(0);
          }
          if(syouhin!=null && syouhin.visitAnime_!=-1 ){
            VisitAnimeData vad=apdat_.visitAnimeData_[syouhin.visitAnime_];

            ins[3]=vad.sebHuman_+dir;
            ins[4]=frame_;
          }else if(chipModel_.visitAnime_.Length>0 ){
            int visit_anime_index=seed_%chipModel_.visitAnime_.Length;

            VisitAnimeData vad=apdat_.visitAnimeData_[chipModel_.visitAnime_[visit_anime_index]];

            ins[3]=vad.sebHuman_+dir;
            ins[4]=frame_;
          }
        }else if(state==0 ){
        }else if(state==STATE_HATAKE ){
          // Fields use the seb that hatake_ picks from seed_, turned by dir.
          if(visit!=null && visit.hatake_!=null){
            int seb=visit.hatake_.GetHumanSeb(seed_);
            ins[3]=seb+dir;
          }
}else if(state==16 ){
  ins[3]=168+dir;
}else if(state==6){
  // The seb 40+dir pose is shown only during frames 10 to 19. The frame stays 0 throughout.
  if(frame_>=10 && frame_<20){
    ins[3]=40+dir;
  }
  ins[4]=0;
}else if(state==7){
  int pier=dir;
  // When getting off a vehicle without a human seb, the human is hidden for frames 0 to 9. Frames
  // 10 to 19 show seb 40 with the facing reversed: dir 3 gives (3+2)%4 = 1.
  if(frame_<10 && GetVehicle()!=null && GetVehicle().sebHuman_==-1 ){
    ins[3]=-1;
  }else if(frame_<30){
      pier=(dir+2) % 4;
      if(frame_>=10 && frame_<20){
        ins[3]=40+pier;
      }
  }

  ins[4]=0;
}else if(state==3){
  ins[3]=-1;
  }else if(state==5){
    // Each of these states maps to one fixed visitAnimeData_ entry, and that entry's sebHuman_
    // plus dir is the seb.
    VisitAnimeData vad=apdat_.visitAnimeData_[7];
  ins[3]=vad.sebHuman_+dir;
}else if(state==STATE_HATAKE_NAGAMERU){
  VisitAnimeData vad=apdat_.visitAnimeData_[8];
  ins[3]=vad.sebHuman_+dir;
}else if(state==STATE_CAMERA){
  VisitAnimeData vad=apdat_.visitAnimeData_[9];
  ins[3]=vad.sebHuman_+dir;
}else if(state==STATE_AOMUKE){
  VisitAnimeData vad=apdat_.visitAnimeData_[10];
  ins[3]=vad.sebHuman_+dir;
}else if(state==32){
  VisitAnimeData vad=apdat_.visitAnimeData_[11];
  ins[3]=vad.sebHuman_+dir;
}else if(state==4){
  // States 4 and STATE_SOUBI_SAKUSEI show seb 10 at frame 0, but Visible reports both as hidden.
  ins[3]=10;
  // frame
  ins[4]=0;
}else if(state==STATE_SOUBI_SAKUSEI){
  ins[3]=10;
  ins[4]=0;
}else if(state==10){
  ins[3]=105;
}else if(state==STATE_TO_SKY){
  ins[4]=0;
}else if(state==23){
  ins[4]=0;
}else if(state==11){
  ins[3]=16+dir;
}else if(state==24){
  ins[3]=308+dir;
}else if(state==STATE_DOUBUTSU_WAIT){
  ins[3]=16+dir;
}else if(state==STATE_DOUBUTSU_KYUUKEI){
  ins[3]=300+dir;
}else if(state==STATE_DOUBUTSU_TALK_WAIT){
  ins[3]=16+dir;
}else if(state==STATE_TALK){
  VisitAnimeData vad=apdat_.visitAnimeData_[6];
  ins[3]=vad.sebHuman_+dir;
}


        // Holding a first product with an icon, outside state 2, overrides the state pose: states
        // 16 to 19 get 20+dir and states 0 to 3 get 4+dir. Because this sits inside the override
        // check, overwriteSeb_ still wins.
        if(syouhins_.Size()>0 && state!=2){
          data.SyouhinData syouhin=syouhins_.FirstElement();
          if( syouhin.icon_!=-1 ){
           if(state>=16 && state<=19){
               ins[3]=20+dir;
           }
        if(state>=0 && state<=3){
               ins[3]=4+dir;;
           }

         }

        }

      }

      // A rider's depth is shifted by the y offset of the vehicle seb's last layer. The seb
      // becomes the vehicle's human seb when it has one. Otherwise the vehicle seb is used, and
      // body_ switches to the vehicle resource so the head lookup reads matching sprites.
      if(IsRideVehicle()){
              VehicleData vehicleData_=GetVehicle();
              int[] w2 = apdat_.resVehicle_.seb[vehicleData_.seb_+dir].GetSprite(0, apdat_.resVehicle_.seb[vehicleData_.seb_+dir].GetLayersNum()-1);
              ins[2]+=w2[7];
              ins[3]=vehicleData_.seb_+dir;
              if(GetVehicle().sebHuman_!=-1){
                  //人
                  ins[3]=vehicleData_.sebHuman_+dir;
              }else{
                  body_=apdat_.resVehicle_;
              }
      }
      // The frame is wrapped into the seb's frame count. A missing seb falls back to the plain
      // direction seb. The head values come from the last sprite layer and have offsetX/offsetY
      // removed, so they are in map coordinates. For example, layer y -40 with offY 5 gives
      // headOffY_ -35, since scale is 100.
      if(ins[3]!=-1 && ins[3]<body_.seb.Length){
        if(body_.seb[ins[3]]!=null){
          ins[4]=ins[4]%body_.seb[ins[3]].GetMaxFrame();
        }

        if(body_.seb[ins[3]]==null){
          ins[3]=0+dir;
        }
        ins[4]=ins[4]%body_.seb[ins[3]].GetMaxFrame();
        int[][] sprites=body_.seb[ins[3]].GetSprites(ins[4] );
        int[] seb_lastlayer = sprites[sprites.Length-1];
        headCenterX_=ins[5]+seb_lastlayer[6]-offsetX;
        headTopY_=ins[6]
        +(seb_lastlayer[7]+offY)*scale/100
        -offsetY;
        headOffY_=(seb_lastlayer[7]+offY)*scale/100;
      }else{
        // A hidden or out-of-range seb still yields head data, taken from frame 0 of the direction
        // seb.
        int[][] sprites=body_.seb[0+dir].GetSprites(0);
        int[] seb_lastlayer = sprites[sprites.Length-1];

        headCenterX_=ins[5]+seb_lastlayer[6]-offsetX;
        headTopY_=ins[6]
        +(seb_lastlayer[7]+offY)*scale/100
        -offsetY;
        headOffY_=(seb_lastlayer[7]+offY)*scale/100;
      }

      paintNum_=paintnum;
    }catch (Exception e){

	    kairo.unity.util.Log.Info("updatePaintInfo "
        + state_ + " "
        +paintInfo_[0][3] + " "
        +IsRideVehicle() + " "
        +name_  +" "
        + (visit_!=null ? visit_.GetModel().name_ : "")  );

   kairo.unity.util.Log.Info(e);
    }
    }

    /// <summary>
    /// Both overloads draw at scale 100, the first with the default eye of -1.
    /// </summary>
    public void Draw(kairo.unity.ui.Graphics g,float x,float y,int seb,int frame,int[] clip_area=null){
      DrawHuman(  g, x,y,seb,frame,-1,100, clip_area);
    }


    public void Draw(kairo.unity.ui.Graphics g,float x,float y,int seb,int frame,int eye,int[] clip_area=null){
      DrawHuman(  g, x,  y, seb, frame,eye,100, clip_area);
    }

    /**
     * キャラクターの描画に使用されるメソッドです。
     * 引数のSEB番号を基に、画像配列から適切なグラフィックを取得して
     * 描画していきます。
     */
    public void DrawHuman(kairo.unity.ui.Graphics g,float x,float y,int seb,int frame){
      // Effects are drawn at (x,y) here, while DrawHumanScale passes (-x,-y).
      DrawHuman(  g,  x,  y,  seb,  frame,-1);
      if(effects_!=null){
        apdat_.DrawEffect(g, (int)x, (int)y, effects_,-1,-1);
      }
    }
    public void DrawHuman(kairo.unity.ui.Graphics g,float x,float y,int seb,int frame,int eye){
      DrawHuman(  g,  x,  y,  seb,  frame,  eye,100,null);
    }

    /// <summary>
    /// Draws with clothing and accessories only. No product list or icon is passed.
    /// </summary>
    public void DrawHuman(kairo.unity.ui.Graphics g,float x,float y,int seb,int frame,int eye,int scale, int[] clip_area=null){

      data.Character character_=GetCharacter();

      int height=character_.height_;
      int body=GetClothBody();
      int acc1=GetClothAccessory1();
      int acc2=GetClothAccessory2();

      apdat_.DrawCharacter(g,characterIndex_,x,y,seb,frame,height,body,acc1,acc2,eye,-1,scale, null,false,null,clip_area);

    }


  public void DrawHumanScale(kairo.unity.ui.Graphics g,int x,int y,int seb,int frame){
    DrawHumanScale(g,x,y,seb,frame,effects_);
  }


    /// <summary>
    /// The scale comes from the character, not a fixed 100.
    /// </summary>
    public void DrawHumanScale(kairo.unity.ui.Graphics g,int x,int y,int seb,int frame,java.util.Vector effects){
      int scale=100;


      scale=GetCharacter().GetScale();


      DrawHumanScale(  g,  x,  y,  seb,  frame,effects,scale);
    }


    /// <summary>
    /// Layers are drawn in order: the product stack, the aura, the vehicle back layer, the
    /// character with an optional umbrella, the vehicle front layer, the stamina gauge, the head
    /// marks and the effects. The character is drawn between the vehicle layers only when vehicle
    /// flag 16 is set. headOffY_ from UpdatePaintInfo places the head marks.
    /// </summary>
    public void DrawHumanScale(kairo.unity.ui.Graphics g,int x,int y,int seb,int frame,java.util.Vector effects,
      int scale){

      data.Character character_=GetCharacter();

      int height=character_.height_;
      int body=1;
      int body2= GetClothBody();
      int acc1=GetClothAccessory1();
      int acc2=GetClothAccessory2();
      int eye=eye_;
      int icon=-1;


      java.util.Vector<data.SyouhinData> syouhins=syouhins_;

      data.SyouhinData syouhinAccessory=null;
      if(syouhins_.Size()>0){
        syouhinAccessory=syouhins_.ElementAt(0);
      }
      data.VisitAnimeData vad=null;

      // From frame 20 of a visit, the seed-chosen animation supplies the eye and icon. This
      // matches the pose switch in UpdatePaintInfo.
      if(state_==2 && visit_!=null ){
        if(frame_>=20){
          if(visit_.GetModel().visitAnime_.Length>0 ){
            int visit_anime_index=seed_%visit_.GetModel().visitAnime_.Length;
            vad=apdat_.visitAnimeData_[visit_.GetModel().visitAnime_[visit_anime_index]];
            eye=vad.useEye_;
            icon=vad.icon_;
          }
        }
      }else if(state_==STATE_VISIT_SYOUHIN){

        if(visit_.GetModel().visitAnime_.Length>0 ){
          int visit_anime_index=seed_%visit_.GetModel().visitAnime_.Length;
          vad=apdat_.visitAnimeData_[visit_.GetModel().visitAnime_[visit_anime_index]];
        }
        if(vad!=null){
          eye=vad.useEye_;
        }
        // A product animation replaces the model's eye as well. The product list is then cleared
        // so DrawCharacter gets no product list during this state.
        if(syouhinAccessory!=null && syouhinState_==0 && syouhinAccessory.visitAnime_ != -1 ){
          vad=apdat_.visitAnimeData_[syouhinAccessory.visitAnime_];
          eye=vad.useEye_;
        }




        syouhins=null;
      }
      if(syouhinAccessory!=null){
        // Any held product's icon overrides the icon chosen from the visit animation.
        icon=syouhinAccessory.icon_;
      }
      if(state_==STATE_VISIT_SYOUHIN && vad !=null
      && apdat_.save_.ints[10]!=0 && vad.Check(4) &&
        (visit_.GetModel().type_==17) ){
        // At most four products are stacked beside the human, 10 pixels to one side depending on
        // dir, and the accessory product is skipped once. With 3 products the start is -(2*4)/2 =
        // -4, so the second is drawn at -4 and the third at 0.
        int x_offset=(dir_==1)?10:-10;
        int y_offset=(syouhins_.Size()-1)*-(4);
        y_offset=y_offset/2;

        int cnt=0;
        int max=syouhins_.Size();
        if(max>4){
          max=4;
        }

        for(int i=0;i<max;i++){
          data.SyouhinData si=syouhins_.ElementAt(i);
          if( si==syouhinAccessory && cnt==0 ){
            cnt++;
            continue;
          }
          apdat_.DrawCharacter(g,characterIndex_,x+x_offset,y+y_offset,seb,0,height,-1,-1,-1,-1,si.icon_,scale, null,false,null,null);
          y_offset+=4;
          cnt++;
        }
      }

      if(kairo.unity.util.BitUtil.Check(flag_,FLAG_AURA )){
          //オーラ
        if(apdat_.save_.ints[10]!=0 || groupOwner_==null){
          apdat_.resCom_.seb[12].DrawFrame(g,x,y,apdat_.resCom_.img,(auraFrame_/5)%3,-1);
        }
      }else if(type_==0 && !kairo.unity.util.BitUtil.Check(flag_,32)
      && home_!=null ){
        //コンボオーラ
        
        int check_comb=0;
        // Each bonus group sets one bit. The rotation start advances every 30 ticks, and the first
        // set bit from there is drawn at frame (type+1)*3 plus the sub-frame. For example, with
        // only bit 4 set (type 2), frame 9, 10 or 11 is drawn.
        int value1=home_.GetCombinationBonus(4);
        if(value1>0){
          check_comb|=1;
        }
        int value2=home_.GetCombinationBonus(5);
        if(value2>0){
          check_comb|=2;
        }

        int value3=home_.GetCombinationBonus(6);
        if(value3>0){
          check_comb|=4;
        }

        int value4=0;
        value4+=home_.GetCombinationBonus(7);
        value4+=home_.GetCombinationBonus(8);
        value4+=home_.GetCombinationBonus(10);
        if(value4>0){
          check_comb|=8;
        }


        int anime=(auraFrame_/30)%4;
        for(int i=0;i<4;i++){
          int anime_type=(anime+i)%4;
          if(kairo.unity.util.BitUtil.Check(check_comb,1<<anime_type)){
            apdat_.resCom_.seb[12].DrawFrame(g,x,y,apdat_.resCom_.img,(anime_type+1)*3+(auraFrame_/5)%3,-1);
            break;

          }
        }
      }
      if(IsRideVehicle()){
        int seby=vehicle_.seb_+dir_;
        // The frame is wrapped to the vehicle seb's length so both vehicle layers stay in range.
        int frame2=frame%apdat_.resVehicle_.seb[seby].GetMaxFrame();
        apdat_.DrawVehicle(g,x,y,seby,frame2,0);
          if(vehicle_.Check(16) ){
            //前に人なら手前に表示
            apdat_.DrawCharacter(g,characterIndex_,x,y,seb,frame,height,body2,acc1,acc2,eye,icon,scale, null,false,null,null);
          }
        apdat_.DrawVehicle(g,x,y,seby,frame2,1);

      }else{
        // The umbrella needs FLAG_KASA and a nonzero save_.ints[10]. It is dropped at model 92
        // visits and for character id 299. It is drawn behind for dir 1 and 2 and in front for dir
        // 0 and 3.
        bool kasa=false;
        if(
              //カサ
              kairo.unity.util.BitUtil.Check(flag_,FLAG_KASA )
            && apdat_.save_.ints[10]!=0){
                kasa=true;
                if(state_==2 || state_==STATE_VISIT_SYOUHIN ){
                    if(visit_!=null && visit_.GetModelId()==92 ){
                        kasa=false;
                    }
                }
				if(characterIndex_==299){
					if(seb>=88 || seb <=91){
						kasa=false;
					}else if(seb>=96 || seb <=99){
						kasa=false;
					}
				}


                }
				if( character_.id_ == 299 ){
					kasa=false;
				}
        if(kasa){
          if(dir_==1 || dir_==2){
            apdat_.DrawCharacter(g,
              characterIndex_,x,y,seb,frame,height,character_.kasa_,-1,-1,-1,-1,scale,
              null,false,null,null);
          }
        }

      // The product list is passed with a flag that is true only when syouhinState_ is 1.
      apdat_.DrawCharacter(g,characterIndex_,x,y,seb,frame,height,body2,acc1,acc2,eye,icon,scale,
        syouhins,(syouhinState_==1),null,null);
        if(kasa){
          if(dir_==0 || dir_==3){
            apdat_.DrawCharacter(g,
              characterIndex_,x,y,seb,frame,height,character_.kasa_,-1,-1,-1,-1,scale,
              null,false,null,null);
          }
        }
      }

      // Only type_ 0 humans without flag bit 32 show the gauge.
      if(type_==0 && !kairo.unity.util.BitUtil.Check(flag_,32)
      && apdat_.save_.ints[10]!=0 ){


        apdat_.DrawPowerGauge(g,x,y,GetStamina(),GetStaminaLimit());

      }



      if(kairo.unity.util.BitUtil.Check(flag_,FLAG_SHINSAIN) ){
        apdat_.resCom_.seb[69].DrawFrame(g,x,(y+headOffY_+5),apdat_.resCom_.img,3,-1);
      }

      // Shown above type_ 2 humans whose home field's GetKenkou() returns 1.
      if(type_==2 && !character_.Check(32) && home_!=null
      && home_.hatake_!=null
      && home_.hatake_.GetKenkou()==1  ){
          apdat_.resCom_.seb[50].DrawFrame(g,x-8,(y+headOffY_-16),apdat_.resCom_.img,1,-1);
      }

      if(effects!=null){
        apdat_.DrawEffect(g, -x, -y, effects,-1,-1);
      }
    }

	/// <summary>
	/// Visiting humans with no model are visible, and so are those at models with FLAG_EXPOSURE. At
	/// a type_ 13 model without exposure, the human is hidden while the visit frame is 1 or 2, and
	/// otherwise only the first human there is visible. groupType_ 2 members with no pending script
	/// follow the owner's visibility recursively.
	/// </summary>
	public bool Visible(){
        if(state_ == 2 || state_ == STATE_VISIT_SYOUHIN){
          data.ChipModel cm=null;
          if(visit_!=null){
            cm=visit_.GetModel();
          }
          if(cm==null){
            return true;
          }
          if(!cm.Check(ChipModel.FLAG_EXPOSURE) && cm.type_==13){
            if(visit_!=null ){
              if(visit_.GetFrame()==2 || visit_.GetFrame()==1 ){
                return false;
              }
            }
            if(visit_ !=null && visit_.humans_.FirstElement() == this){
              return true;
            }
          }
          if(cm.Check(ChipModel.FLAG_EXPOSURE)){
            return true;
          }
          return false;
        }
        if(state_ == 1 || state_ == 3 || state_ == 4 || state_ == STATE_SOUBI_SAKUSEI){
            return false;
        }
        if(groupType_ == 2 && groupOwner_!=null && script_.Size()==0 && !groupOwner_.Visible()){
          return false;
        }
        return true;
      }

    /// <summary>
    /// Every change restarts frame_ and draws a new seed_, which changes the visit animation and
    /// facing chosen in UpdatePaintInfo. Entering state 3 empties the queue and removes the human
    /// from its visit's list before clearing visit_.
    /// </summary>
    public void ChangeState(int state){
        this.frame_ = 0;
        if(state == 2 || state == STATE_VISIT_SYOUHIN || state == 4 || state == 5 || state == STATE_HATAKE_NAGAMERU || state == STATE_CAMERA ||state == STATE_AOMUKE || state == 32){
            this.visitTime_ = 0;
        }
        this.state_ = state;
        if(this.state_ == 3){
            this.ClearQueue();
            if(this.visit_!=null){
                this.visit_.humans_.RemoveElement(this);
                this.visit_ = null;
            }
        }
        
        if(groupType_ ==3 && groupOwner_ != null){
           flag_=kairo.unity.util.BitUtil.Off(flag_,FLAG_DASH);
        }
        
       overwriteSeb_=-1;
       seed_=AppData.Random(int.MaxValue);
    }

    /// <summary>
    /// An insert index of -1 is kept, and any other value is reset to 0.
    /// </summary>
    public void ClearScript(){
      this.script_.RemoveAllElements();
      if(insertScriptIndex_!=-1){
        insertScriptIndex_=0;
      }
    }
    //以下　command系
    public void AddCommandMove(int x, int y, int rapid){
      AddCommand(new int[]{0, x, y, rapid});
    }
    public void AddCommandMove(int[] pos, int rapid){
      AddCommand(new int[]{0, pos[0], pos[1], rapid});
    }
    public void AddCommandMoveStep(int x, int y, int rapid, bool side){
      // The side operand is 1 or 0, or -1 when the overload without it is used.
      AddCommand(new int[]{1, x, y, rapid,side ? 1: 0});
    }
    public void AddCommandMoveStep(int x, int y, int rapid){
      AddCommand(new int[]{1, x, y, rapid,-1});
    }
    public void AddCommandMoveRoute(int x, int y, int rapid, int offset){
      AddCommand(new int[]{2, x, y, rapid,offset});
    }
    public void AddCommandMoveRoute(int[] pos, int rapid, int offset){
      AddCommand(new int[]{2, pos[0], pos[1], rapid,offset});
    }
    public void AddCommandState(int state){
      AddCommand(new int[]{4, state});
    }
    public void AddCommandRemove(){
      AddCommand(new int[]{5});
    }
    public void AddCommandWait(int wait, bool stopAnimation){
      AddCommand(new int[]{6, wait, (stopAnimation ? 1 : 0)});
    }
    public void AddCommandWait(int wait){
      // Waiting stops the animation unless told otherwise.
      AddCommandWait(wait,true);
    }
    public void AddCommandRotate(int dir){
      AddCommand(new int[]{3, dir });
    }
    public void AddCommandAnimation(int seb, int frame, int count){
      AddCommand(new int[]{7, seb, frame, count});
    }
    public void AddCommandFukidashi(int fukidashiNo, int time){
      AddCommand(new int[]{8, fukidashiNo, time});
    }
    public void AddCommandQueue(int[] pos, int time){
      AddCommand(new int[]{9, pos[0], pos[1], time});
    }
    public void AddCommandReturn(){
      AddCommand(new int[]{10 });
    }
    public void AddCommandEvent(int evtId){
      AddCommand(new int[]{11, evtId });
    }
    public void AddCommandFlag(int flag){
      AddCommand(new int[]{12, flag });
    }
    public void AddCommandFlagOn(int bits){
      AddCommand(new int[]{13, bits });
    }
    public void AddCommandFlagOff(int bits){
      AddCommand(new int[]{SCR_FLAG_OFF, bits });
    }

    public void AddCommandIdle(){
      AddCommand(new int[]{16 });
    }
    public void AddCommandReturnExit(){
      AddCommand(new int[]{SCR_RETURN_EXIT });
    }
    public void AddCommandScriptBind(int[] script){
      // The bound script is copied after the opcode: {3,1} becomes {SCR_SCRIPT_BIND,3,1}.
      int[] hoge = new int[script.Length+1];
      hoge[0] = SCR_SCRIPT_BIND;
      java.lang.JSystem.Arraycopy(script, 0, hoge, 1, script.Length);
      AddCommand(hoge);
    }
    public void AddCommandAction(){
      AddCommand(new int[]{SCR_ACTION });
    }
    public void AddCommandGetOn(int x, int y){
      AddCommand(new int[]{SCR_GET_ON, x,y });
    }
    public void AddCommandGetOff(int x, int y){
      AddCommand(new int[]{SCR_GET_OFF, x,y});
    }

    }
}
