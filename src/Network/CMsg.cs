/*
 * Builds outgoing client messages: each class pairs a constructor that passes a received NetPacket
 * to NetMsgBase with a Create method that serializes its arguments. Create first calls the
 * inherited Init with a number unique to that class in this namespace, returns false at once if
 * Init fails, and otherwise writes its arguments through the inherited Write* calls in a fixed
 * order. That order, together with the literal zeros written between fields, forms the message
 * layout. Messages whose Create takes no arguments carry nothing beyond what Init produces.
 * CMsgShotNet, CMsgBombFish, CMsgElectricFish and CMsgFreezeNet end with a list of dead-fish
 * records, each followed by its own nested extra entries.
 */
namespace Network
{
	/// <summary>
	/// Carries two unsigned values, the item ID first and then the quantity.
	/// </summary>
	public class CMsgExchangeFishTicket : NetMsgBase
	{
		/// <summary>
		/// The parameterless constructor is the one used before Create when composing a message to
		/// send.
		/// </summary>
		public 	CMsgExchangeFishTicket() { }
		/// <summary>
		/// Hands the packet to NetMsgBase; this class adds no handling of its own, and every class
		/// below repeats this pair of constructors.
		/// </summary>
		public CMsgExchangeFishTicket(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Returns false only when Init fails; the two writes happen in argument order, so swapping
		/// them would change which value sits first.
		/// </summary>
		public bool Create( uint unExchangeItemID, uint unExchangeItemNum )   
		{
			// Nothing is written after a failed Init, so the caller must check the result before
			// using the message.
			if (!Init(78)) return false;
			WriteUInt(unExchangeItemID);
			WriteUInt(unExchangeItemNum);

			return true;
		}
	}
	public class CMsgRetroactive : NetMsgBase
	{
		public 	CMsgRetroactive() { }
		public CMsgRetroactive(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Takes no arguments, so the message consists only of what Init(79) produces.
		/// </summary>
		public bool Create( )   
		{
			if (!Init(79)) return false;

			return true;
		}
	}
	public class CMsgVipLottery : NetMsgBase
	{
		public 	CMsgVipLottery() { }
		public CMsgVipLottery(NetPacket m) : base(m) { }

        /// <summary>
        /// Same shape as CMsgRetroactive, with a different number passed to Init.
        /// </summary>
        public bool Create()
        {
            if (!Init(80)) return false;

            return true;
        }
	}
    public class CMsgDailyLottery : NetMsgBase
    {
        public CMsgDailyLottery() { }
        public CMsgDailyLottery(NetPacket m) : base(m) { }

        /// <summary>
        /// Also argument-free; only the number given to Init sets it apart from the two classes
        /// above.
        /// </summary>
        public bool Create()
        {
            if (!Init(81)) return false;

            return true;
        }
    }
	public class CMsgTableInfoListInfo : NetMsgBase
	{
		public 	CMsgTableInfoListInfo() { }
		public CMsgTableInfoListInfo(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Room type is written before room index; both are unsigned.
		/// </summary>
		public bool Create( uint unRoomType, uint unRoomIdx )   
		{
			if (!Init(326)) return false;
			WriteUInt(unRoomType);
			WriteUInt(unRoomIdx);

			return true;
		}
	}
	public class CMsgSendPresent : NetMsgBase
	{
		public 	CMsgSendPresent() { }
		public CMsgSendPresent(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Three unsigned values followed by a fixed block of exactly 20 password bytes.
		/// </summary>
		public bool Create( uint unCharacterId, uint unPropCfgID, uint unPropNum, byte[] arrPassword )   
		{
			if (!Init(332)) return false;
			WriteUInt(unCharacterId);
			WriteUInt(unPropCfgID);
			WriteUInt(unPropNum);
			// The loop always runs 20 times, so the block size never depends on the array: a
			// 6-byte array gives its 6 bytes plus 14 zeros, and a 25-byte array has only its first
			// 20 bytes written.
			for (var i = 0; i < 20; i ++)
			{
				// A null array is allowed and produces 20 zero bytes.
				if (arrPassword != null && i < arrPassword.Length)
				{
					WriteByte(arrPassword[i]);
				}
				else
				{
					WriteByte(0);
				}
			}

			return true;
		}
	}
	public class CMsgGetNickName : NetMsgBase
	{
		public 	CMsgGetNickName() { }
		public CMsgGetNickName(NetPacket m) : base(m) { }
		
		/// <summary>
		/// A single unsigned character ID.
		/// </summary>
		public bool Create( uint unCharacterId )   
		{
			if (!Init(335)) return false;
			WriteUInt(unCharacterId);

			return true;
		}
	}
	public class CMsgEquipGunSeat : NetMsgBase
	{
		public 	CMsgEquipGunSeat() { }
		public CMsgEquipGunSeat(NetPacket m) : base(m) { }
		
		/// <summary>
		/// A single unsigned gun seat ID.
		/// </summary>
		public bool Create( uint unGunSeatID )   
		{
			if (!Init(345)) return false;
			WriteUInt(unGunSeatID);

			return true;
		}
	}
	public class CMsgForgeGunInfo : NetMsgBase
	{
		public 	CMsgForgeGunInfo() { }
		public CMsgForgeGunInfo(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Argument-free request.
		/// </summary>
		public bool Create( )   
		{
			if (!Init(353)) return false;

			return true;
		}
	}
	public class CMsgForgeGun : NetMsgBase
	{
		public 	CMsgForgeGun() { }
		public CMsgForgeGun(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Writes the bet, then exactly four material slots, then the essence value, all as signed
		/// ints.
		/// </summary>
		public bool Create( int nNextGunBet, int[] arrNeedMaterial, int nNeedEssence )   
		{
			if (!Init(354)) return false;
			WriteInt(nNextGunBet);
			// Four slots are always written: an array of {3, 5} gives 3, 5, 0, 0; null gives four
			// zeros; elements past the fourth are dropped.
			for (var i = 0; i < 4; i ++)
			{
				if (arrNeedMaterial != null && i < arrNeedMaterial.Length)
				{
					WriteInt(arrNeedMaterial[i]);
				}
				else
				{
					WriteInt(0);
				}
			}
			// Because the slot count is fixed, the essence value always sits in the same position
			// after the four material ints.
			WriteInt(nNeedEssence);

			return true;
		}
	}
	public class CMsgDecomposeMaterial : NetMsgBase
	{
		public 	CMsgDecomposeMaterial() { }
		public CMsgDecomposeMaterial(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Prop ID first, then the count, both signed.
		/// </summary>
		public bool Create( int nPropID, int nPropNum )   
		{
			if (!Init(355)) return false;
			WriteInt(nPropID);
			WriteInt(nPropNum);

			return true;
		}
	}
	public class CMsgSecurityCodeStatus : NetMsgBase
	{
		public 	CMsgSecurityCodeStatus() { }
		public CMsgSecurityCodeStatus(NetPacket m) : base(m) { }
		
		public bool Create( )   
		{
			if (!Init(356)) return false;

			return true;
		}
	}
	public class CMsgBindSecurityCode : NetMsgBase
	{
		public 	CMsgBindSecurityCode() { }
		public CMsgBindSecurityCode(NetPacket m) : base(m) { }
		
		/// <summary>
		/// The password goes through WriteMultiByte with a width argument of 20 and
		/// NetDefine.PAGE_CODE; how the string is fitted to that width is decided inside
		/// NetMsgBase.
		/// </summary>
		public bool Create( string strPassword )   
		{
			if (!Init(357)) return false;
			WriteMultiByte(strPassword, 20, NetDefine.PAGE_CODE);

			return true;
		}
	}
	public class CMsgTaskNewerWhether : NetMsgBase
	{
		public 	CMsgTaskNewerWhether() { }
		public CMsgTaskNewerWhether(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Argument-free, like the two task requests that follow.
		/// </summary>
		public bool Create( )   
		{
			if (!Init(360)) return false;

			return true;
		}
	}
	public class CMsgTaskNewer : NetMsgBase
	{
		public 	CMsgTaskNewer() { }
		public CMsgTaskNewer(NetPacket m) : base(m) { }
		
		public bool Create( )   
		{
			if (!Init(361)) return false;

			return true;
		}
	}
	public class CMsgTaskEveryday : NetMsgBase
	{
		public 	CMsgTaskEveryday() { }
		public CMsgTaskEveryday(NetPacket m) : base(m) { }
		
		public bool Create( )   
		{
			if (!Init(362)) return false;

			return true;
		}
	}
	public class CMsgTaskNewerReward : NetMsgBase
	{
		public 	CMsgTaskNewerReward() { }
		public CMsgTaskNewerReward(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Task type first, then the number.
		/// </summary>
		public bool Create( int nTaskType, int nNum )   
		{
			if (!Init(363)) return false;
			WriteInt(nTaskType);
			WriteInt(nNum);

			return true;
		}
	}
	public class CMsgTaskEverydayReward : NetMsgBase
	{
		public 	CMsgTaskEverydayReward() { }
		public CMsgTaskEverydayReward(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Three signed ints in the order position, number, extra.
		/// </summary>
		public bool Create( int nPosition, int nNum, int extra )   
		{
			if (!Init(364)) return false;
			WriteInt(nPosition);
			WriteInt(nNum);
			WriteInt(extra);

			return true;
		}
	}
	public class CMsgRequestMailsNum : NetMsgBase
	{
		public 	CMsgRequestMailsNum() { }
		public CMsgRequestMailsNum(NetPacket m) : base(m) { }
		
		/// <summary>
		/// A single signed mail type.
		/// </summary>
		public bool Create(  int nMailType )   
		{
			if (!Init(370)) return false;
			WriteInt(nMailType);

			return true;
		}
	}
	public class CMsgRequestMails : NetMsgBase
	{
		public 	CMsgRequestMails() { }
		public CMsgRequestMails(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Begin index, end index, then mail type; no check is made here that begin is not greater
		/// than end, so the values go out exactly as given.
		/// </summary>
		public bool Create( int nBeginIdx, int nEndIdx, int nMailType )   
		{
			if (!Init(371)) return false;
			WriteInt(nBeginIdx);
			WriteInt(nEndIdx);
			WriteInt(nMailType);

			return true;
		}
	}
	public class CMsgPickUpMail : NetMsgBase
	{
		public 	CMsgPickUpMail() { }
		public CMsgPickUpMail(NetPacket m) : base(m) { }
		
		/// <summary>
		/// A single unsigned mail ID.
		/// </summary>
		public bool Create( uint unID )   
		{
			if (!Init(372)) return false;
			WriteUInt(unID);

			return true;
		}
	}
	public class CMsgVipDailygift : NetMsgBase
	{
		public 	CMsgVipDailygift() { }
		public CMsgVipDailygift(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Argument-free, as is CMsgGetMouthCardReward below.
		/// </summary>
		public bool Create( )   
		{
			if (!Init(380)) return false;

			return true;
		}
	}
	public class CMsgGetMouthCardReward : NetMsgBase
	{
		public 	CMsgGetMouthCardReward() { }
		public CMsgGetMouthCardReward(NetPacket m) : base(m) { }
		
		public bool Create( )   
		{
			if (!Init(383)) return false;

			return true;
		}
	}
	public class CMsgSummerCarnivalOpen : NetMsgBase
	{
		public 	CMsgSummerCarnivalOpen() { }
		public CMsgSummerCarnivalOpen(NetPacket m) : base(m) { }
		
		public bool Create( )   
		{
			if (!Init(400)) return false;

			return true;
		}
	}
	public class CMsgSummerCarnivalLock : NetMsgBase
	{
		public 	CMsgSummerCarnivalLock() { }
		public CMsgSummerCarnivalLock(NetPacket m) : base(m) { }
		
		/// <summary>
		/// A single signed index.
		/// </summary>
		public bool Create( int nIdx )   
		{
			if (!Init(401)) return false;
			WriteInt(nIdx);

			return true;
		}
	}
	public class CMsgSummerCarnivalOpenBox : NetMsgBase
	{
		public 	CMsgSummerCarnivalOpenBox() { }
		public CMsgSummerCarnivalOpenBox(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Index first, then the way value.
		/// </summary>
		public bool Create( int nIdx, int nWay )   
		{
			if (!Init(402)) return false;
			WriteInt(nIdx);
			WriteInt(nWay);

			return true;
		}
	}
	public class CMsgSummerCarnivalOpenLottery : NetMsgBase
	{
		public 	CMsgSummerCarnivalOpenLottery() { }
		public CMsgSummerCarnivalOpenLottery(NetPacket m) : base(m) { }
		
		public bool Create( )   
		{
			if (!Init(403)) return false;

			return true;
		}
	}
	public class CMsgRankingListNum : NetMsgBase
	{
		public 	CMsgRankingListNum() { }
		public CMsgRankingListNum(NetPacket m) : base(m) { }
		
		/// <summary>
		/// A single signed ranking type.
		/// </summary>
		public bool Create( int nRankingType )   
		{
			if (!Init(470)) return false;
			WriteInt(nRankingType);

			return true;
		}
	}
	public class CMsgRankingListInfo : NetMsgBase
	{
		public 	CMsgRankingListInfo() { }
		public CMsgRankingListInfo(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Same field order as CMsgRequestMails: begin, end, then the type last.
		/// </summary>
		public bool Create( int nBeginIdx, int nEndIdx, int nRankingType )   
		{
			if (!Init(471)) return false;
			WriteInt(nBeginIdx);
			WriteInt(nEndIdx);
			WriteInt(nRankingType);

			return true;
		}
	}
	public class CMsgFriendInfoNum : NetMsgBase
	{
		public 	CMsgFriendInfoNum() { }
		public CMsgFriendInfoNum(NetPacket m) : base(m) { }
		
		public bool Create( )   
		{
			if (!Init(480)) return false;

			return true;
		}
	}
	public class CMsgContinueLoginReward : NetMsgBase
	{
		public 	CMsgContinueLoginReward() { }
		public CMsgContinueLoginReward(NetPacket m) : base(m) { }
		
		/// <summary>
		/// The number passed to Init is 410 even though this class sits after the one using 480, so
		/// class order says nothing about these numbers; a new message needs its number chosen
		/// separately.
		/// </summary>
		public bool Create( )   
		{
			if (!Init(410)) return false;

			return true;
		}
	}
	public class CMsgRecharge : NetMsgBase
	{
		public 	CMsgRecharge() { }
		public CMsgRecharge(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Uses a width argument of 64 for WriteMultiByte, wider than the 20 used by the other
		/// string messages.
		/// </summary>
		public bool Create( string strPassword )   
		{
			if (!Init(95)) return false;
			WriteMultiByte(strPassword, 64, NetDefine.PAGE_CODE);

			return true;
		}
	}
	public class CMsgFriendInfo : NetMsgBase
	{
		public 	CMsgFriendInfo() { }
		public CMsgFriendInfo(NetPacket m) : base(m) { }
		
		public bool Create( int nCharge, int nAwarditem )   
		{
			if (!Init(481)) return false;
			WriteInt(nCharge);
			WriteInt(nAwarditem);

			return true;
		}
	}
	public class CMsgFriendFinish : NetMsgBase
	{
		public 	CMsgFriendFinish() { }
		public CMsgFriendFinish(NetPacket m) : base(m) { }
		
		public bool Create( int nNum )   
		{
			if (!Init(482)) return false;
			WriteInt(nNum);

			return true;
		}
	}
	public class CMsgAntiAddictionAuth : NetMsgBase
	{
		public 	CMsgAntiAddictionAuth() { }
		public CMsgAntiAddictionAuth(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Two string fields, each given a width argument of 20, with the name written before the
		/// ID.
		/// </summary>
		public bool Create( string strName, string strID )   
		{
			if (!Init(502)) return false;
			WriteMultiByte(strName, 20, NetDefine.PAGE_CODE);
			WriteMultiByte(strID, 20, NetDefine.PAGE_CODE);

			return true;
		}
	}
	public class CMsgEnterRoom : NetMsgBase
	{
		public 	CMsgEnterRoom() { }
		public CMsgEnterRoom(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Room and table default to -1, which fits because both are written as signed ints while
		/// the room type is unsigned.
		/// </summary>
		public bool Create( uint unRoomType, int nRoomIdx = -1, int nTableIdx = -1 )   
		{
			if (!Init(990)) return false;
			WriteUInt(unRoomType);
			WriteInt(nRoomIdx);
			WriteInt(nTableIdx);

			return true;
		}
	}
	public class CMsgShot : NetMsgBase
	{
		public 	CMsgShot() { }
		public CMsgShot(NetPacket m) : base(m) { }

        /// <summary>
        /// Fixed-size message: position bytes, a zero byte, angle and shot ID, level and penetrate
        /// count, bet value, bet rate, and a trailing zero.
        /// </summary>
        public bool Create(byte ucPos, byte ucVirtualPos, ushort usAngleValue, ushort usShotID, byte ucShotLevel, byte ucPenetrateNum, ushort usBetValue, uint nBetRate)   
		{
			if (!Init(1005)) return false;
			WriteByte(ucPos);
			WriteByte(ucVirtualPos);
			// A constant zero byte sits between the virtual position and the angle, so later
			// fields keep their places.
			WriteByte(0);
			WriteUShort(usAngleValue);
			WriteUShort(usShotID);
			WriteByte(ucShotLevel);
			WriteByte(ucPenetrateNum);
			WriteUShort(usBetValue);
			WriteUInt(nBetRate);
			// Ends with a 64-bit zero after the bet rate.
			WriteUInt64(0);

			return true;
		}
	}
	public class CMsgShotNet : NetMsgBase
	{
		public 	CMsgShotNet() { }
		public CMsgShotNet(NetPacket m) : base(m) { }

        /// <summary>
        /// Fixed header followed by one variable-length record per dead fish in lstFish.
        /// </summary>
        public bool Create(byte ucPos, byte ucPhoneAwardFishNumAdd, byte ucIsMatchShot, ushort usShotID, ushort usBetValue, uint unGoldNum, uint unPhoneAwardPoolAdd, uint unNumbFishMainID, ushort usCurMatchShotNum, ushort usCurMatchPoint, System.Collections.Generic.List<stShotNetSubDeadFishInfo> lstFish)   
		{
			if (!Init(1006)) return false;
			// The fish count is the first field written, ahead of the position byte; a null list
			// writes 0 and no records.
			if (lstFish != null)
			{
				// The cast keeps only the low 8 bits, so a list of 300 fish would write 44.
				WriteByte((byte)lstFish .Count);
			}
			else
			{
				WriteByte(0);
			}
			WriteByte(ucPos);
			WriteByte(ucPhoneAwardFishNumAdd);
			WriteByte(ucIsMatchShot);
			// A zero byte and then a zero ushort come before the shot ID.
			WriteByte(0);
			WriteUShort(0);
			WriteUShort(usShotID);
			WriteUShort(usBetValue);
			WriteUInt(unGoldNum);
			WriteUInt(unPhoneAwardPoolAdd);
			WriteUInt(unNumbFishMainID);
			WriteUShort(usCurMatchShotNum);
			WriteUShort(usCurMatchPoint);
			// A 64-bit zero closes the fixed header; the fish records start immediately after it.
			WriteUInt64(0);
			if (lstFish != null)
			{
				foreach (var deadFishInfo in lstFish)
				{
					// Null entries are skipped and write nothing.
					if (deadFishInfo == null) continue;
					WriteUShort(deadFishInfo.usFishType);
					WriteByte(deadFishInfo.ucFishSubID);
					// lstInfoExtra must not be null or this line throws; its count is also cut to
					// 8 bits by the cast.
					WriteByte((byte)deadFishInfo.lstInfoExtra.Count);
					WriteUInt(deadFishInfo.unFishMainID);
					// Each extra entry is written in order: two prop IDs, equipment ID, three
					// click IDs, two prop counts, token, extra gold, extra prop ID, then fixed
					// gold.
					foreach (var sNextInfoEx in deadFishInfo.lstInfoExtra)
					{
						if (sNextInfoEx == null) continue;
						// arrPropID needs at least two elements or indexing throws
						// IndexOutOfRangeException; elements beyond two are ignored.
						for (var i = 0; i < 2; i ++)
						{
							WriteUShort(sNextInfoEx.arrPropID[i]);
						}
						WriteUShort(sNextInfoEx.usEquipmentID);
						WriteByte(sNextInfoEx.ucPropClickID1);
						WriteByte(sNextInfoEx.ucPropClickID2);
						WriteByte(sNextInfoEx.ucEquipClickID);
						// arrPropNum has the same rule: two elements are read, no more.
						for (var i = 0; i < 2; i ++)
						{
							WriteByte(sNextInfoEx.arrPropNum[i]);
						}
						WriteByte(sNextInfoEx.ucToken);
						WriteUShort(sNextInfoEx.usExtraGoldNum);
						WriteUShort(sNextInfoEx.usPropID1Extra);
						// Fixed gold is the last field of each extra entry, so the next entry or
						// fish record follows directly after it.
						WriteUInt(sNextInfoEx.unFixGlodNum);
					}
				}
			}

			return true;
		}
	}
	public class CMsgBombFish : NetMsgBase
	{
		public 	CMsgBombFish() { }
		public CMsgBombFish(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Unlike CMsgShotNet, the position comes before the fish count, and the header carries
		/// prop ID, gold, shot ID, power and main fish ID.
		/// </summary>
		public bool Create( byte ucPos, ushort usPropID, uint unGoldNum, ushort usShotID, byte ucPower, uint unNumFishMain, System.Collections.Generic.List<stShotNetSubDeadFishInfo> lstFish )   
		{
			if (!Init(1039)) return false;
			WriteByte(ucPos);
			if (lstFish != null)
			{
				WriteByte((byte)lstFish .Count);
			}
			else
			{
				WriteByte(0);
			}
			WriteUShort(usPropID);
			WriteUInt(unGoldNum);
			WriteUShort(usShotID);
			// A zero ushort after the shot ID, then after power a zero byte and a zero ushort keep
			// the main fish ID in a fixed position.
			WriteUShort(0);
			WriteByte(ucPower);
			WriteByte(0);
			WriteUShort(0);
			WriteUInt(unNumFishMain);
			// The per-fish loop is the same as in CMsgShotNet, and it is written out separately in
			// CMsgShotNet, CMsgBombFish, CMsgElectricFish and CMsgFreezeNet, so a change to the
			// record layout has to be repeated in every copy.
			if (lstFish != null)
			{
				foreach (var deadFishInfo in lstFish)
				{
					if (deadFishInfo == null) continue;
					WriteUShort(deadFishInfo.usFishType);
					WriteByte(deadFishInfo.ucFishSubID);
					WriteByte((byte)deadFishInfo.lstInfoExtra.Count);
					WriteUInt(deadFishInfo.unFishMainID);
					foreach (var sNextInfoEx in deadFishInfo.lstInfoExtra)
					{
						// Null extra entries are skipped, as in CMsgShotNet.
						if (sNextInfoEx == null) continue;
						for (var i = 0; i < 2; i ++)
						{
							WriteUShort(sNextInfoEx.arrPropID[i]);
						}
						WriteUShort(sNextInfoEx.usEquipmentID);
						WriteByte(sNextInfoEx.ucPropClickID1);
						WriteByte(sNextInfoEx.ucPropClickID2);
						WriteByte(sNextInfoEx.ucEquipClickID);
						for (var i = 0; i < 2; i ++)
						{
							WriteByte(sNextInfoEx.arrPropNum[i]);
						}
						WriteByte(sNextInfoEx.ucToken);
						WriteUShort(sNextInfoEx.usExtraGoldNum);
						WriteUShort(sNextInfoEx.usPropID1Extra);
						WriteUInt(sNextInfoEx.unFixGlodNum);
					}
				}
			}

			return true;
		}
	}
	public class CMsgElectricFish : NetMsgBase
	{
		public 	CMsgElectricFish() { }
		public CMsgElectricFish(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Same layout as CMsgBombFish; only the number passed to Init differs.
		/// </summary>
		public bool Create( byte ucPos, ushort usPropID, uint unGoldNum, ushort usShotID, byte ucPower, uint unNumFishMain, System.Collections.Generic.List<stShotNetSubDeadFishInfo> lstFish )   
		{
			if (!Init(1041)) return false;
			WriteByte(ucPos);
			if (lstFish != null)
			{
				WriteByte((byte)lstFish .Count);
			}
			else
			{
				WriteByte(0);
			}
			WriteUShort(usPropID);
			WriteUInt(unGoldNum);
			WriteUShort(usShotID);
			WriteUShort(0);
			WriteByte(ucPower);
			WriteByte(0);
			WriteUShort(0);
			WriteUInt(unNumFishMain);
			// Same record encoding and the same preconditions on lstInfoExtra and on the
			// two-element arrays.
			if (lstFish != null)
			{
				foreach (var deadFishInfo in lstFish)
				{
					if (deadFishInfo == null) continue;
					WriteUShort(deadFishInfo.usFishType);
					WriteByte(deadFishInfo.ucFishSubID);
					WriteByte((byte)deadFishInfo.lstInfoExtra.Count);
					WriteUInt(deadFishInfo.unFishMainID);
					foreach (var sNextInfoEx in deadFishInfo.lstInfoExtra)
					{
						if (sNextInfoEx == null) continue;
						for (var i = 0; i < 2; i ++)
						{
							WriteUShort(sNextInfoEx.arrPropID[i]);
						}
						WriteUShort(sNextInfoEx.usEquipmentID);
						WriteByte(sNextInfoEx.ucPropClickID1);
						WriteByte(sNextInfoEx.ucPropClickID2);
						WriteByte(sNextInfoEx.ucEquipClickID);
						for (var i = 0; i < 2; i ++)
						{
							WriteByte(sNextInfoEx.arrPropNum[i]);
						}
						WriteByte(sNextInfoEx.ucToken);
						WriteUShort(sNextInfoEx.usExtraGoldNum);
						WriteUShort(sNextInfoEx.usPropID1Extra);
						WriteUInt(sNextInfoEx.unFixGlodNum);
					}
				}
			}

			return true;
		}
	}
	public class CMsgUseProp : NetMsgBase
	{
		public 	CMsgUseProp() { }
		public CMsgUseProp(NetPacket m) : base(m) { }
		
		/// <summary>
		/// One byte for the position or result, then the prop ID and three extra ushort values in
		/// A, B, C order.
		/// </summary>
		public bool Create( byte ucPosResult, ushort usPropID, ushort usExtraDataA, ushort usExtraDataB, ushort usExtraDataC )   
		{
			if (!Init(1024)) return false;
			WriteByte(ucPosResult);
			WriteUShort(usPropID);
			WriteUShort(usExtraDataA);
			WriteUShort(usExtraDataB);
			WriteUShort(usExtraDataC);

			return true;
		}
	}
	public class CMsgNextUnlockBet : NetMsgBase
	{
		public 	CMsgNextUnlockBet() { }
		public CMsgNextUnlockBet(NetPacket m) : base(m) { }
		
		public bool Create( )   
		{
			if (!Init(1044)) return false;

			return true;
		}
	}
	public class CMsgGetFreeLotteryInfo : NetMsgBase
	{
		public 	CMsgGetFreeLotteryInfo() { }
		public CMsgGetFreeLotteryInfo(NetPacket m) : base(m) { }
		
		/// <summary>
		/// A single byte award level.
		/// </summary>
		public bool Create( byte ucAwardLevel )   
		{
			if (!Init(1048)) return false;
			WriteByte(ucAwardLevel);

			return true;
		}
	}
	public class CMsgFreeLotteryDraw : NetMsgBase
	{
		public 	CMsgFreeLotteryDraw() { }
		public CMsgFreeLotteryDraw(NetPacket m) : base(m) { }
		
		/// <summary>
		/// A single byte draw position.
		/// </summary>
		public bool Create( byte ucDrawPos )   
		{
			if (!Init(1051)) return false;
			WriteByte(ucDrawPos);

			return true;
		}
	}
	public class CMsgMatch : NetMsgBase
	{
		public 	CMsgMatch() { }
		public CMsgMatch(NetPacket m) : base(m) { }
		
		/// <summary>
		/// A single position byte, the same body as CMsgAllPeopleMatch; only the Init number
		/// differs.
		/// </summary>
		public bool Create( byte ucPos )   
		{
			if (!Init(1056)) return false;
			WriteByte(ucPos);

			return true;
		}
	}
	public class CMsgAllPeopleMatch : NetMsgBase
	{
		public 	CMsgAllPeopleMatch() { }
		public CMsgAllPeopleMatch(NetPacket m) : base(m) { }
		
		public bool Create( byte ucPos )   
		{
			if (!Init(1061)) return false;
			WriteByte(ucPos);

			return true;
		}
	}
	public class CMsgUseSupport : NetMsgBase
	{
		public 	CMsgUseSupport() { }
		public CMsgUseSupport(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Argument-free request.
		/// </summary>
		public bool Create( )   
		{
			if (!Init(1080)) return false;

			return true;
		}
	}
	public class CMsgFreeze : NetMsgBase
	{
		public 	CMsgFreeze() { }
		public CMsgFreeze(NetPacket m) : base(m) { }
		
		/// <summary>
		/// Position byte, shot ID, then one unsigned extra-info value.
		/// </summary>
		public bool Create( byte ucPos, ushort usShotID, uint unSpeShotExtraInfo )   
		{
			if (!Init(1084)) return false;
			WriteByte(ucPos);
			WriteUShort(usShotID);
			WriteUInt(unSpeShotExtraInfo);

			return true;
		}
	}
	public class CMsgFreezeNet : NetMsgBase
	{
		public 	CMsgFreezeNet() { }
		public CMsgFreezeNet(NetPacket m) : base(m) { }
		
		/// <summary>
		/// The shortest of the fish-list headers: position, count, a zero byte, shot ID and a zero
		/// ushort.
		/// </summary>
		public bool Create( byte ucPos, ushort usShotID, System.Collections.Generic.List<stShotNetSubDeadFishInfo> lstFish )   
		{
			if (!Init(1085)) return false;
			WriteByte(ucPos);
			// A null list writes a count of 0 and skips the record loop below.
			if (lstFish != null)
			{
				WriteByte((byte)lstFish .Count);
			}
			else
			{
				WriteByte(0);
			}
			// The zero byte and the zero ushort around the shot ID keep the record area at a fixed
			// offset.
			WriteByte(0);
			WriteUShort(usShotID);
			WriteUShort(0);
			// Records use the same encoding as CMsgShotNet, including the skipping of null
			// entries.
			if (lstFish != null)
			{
				foreach (var deadFishInfo in lstFish)
				{
					if (deadFishInfo == null) continue;
					WriteUShort(deadFishInfo.usFishType);
					WriteByte(deadFishInfo.ucFishSubID);
					WriteByte((byte)deadFishInfo.lstInfoExtra.Count);
					WriteUInt(deadFishInfo.unFishMainID);
					foreach (var sNextInfoEx in deadFishInfo.lstInfoExtra)
					{
						if (sNextInfoEx == null) continue;
						for (var i = 0; i < 2; i ++)
						{
							WriteUShort(sNextInfoEx.arrPropID[i]);
						}
						WriteUShort(sNextInfoEx.usEquipmentID);
						WriteByte(sNextInfoEx.ucPropClickID1);
						WriteByte(sNextInfoEx.ucPropClickID2);
						WriteByte(sNextInfoEx.ucEquipClickID);
						for (var i = 0; i < 2; i ++)
						{
							WriteByte(sNextInfoEx.arrPropNum[i]);
						}
						WriteByte(sNextInfoEx.ucToken);
						WriteUShort(sNextInfoEx.usExtraGoldNum);
						WriteUShort(sNextInfoEx.usPropID1Extra);
						WriteUInt(sNextInfoEx.unFixGlodNum);
					}
				}
			}

			return true;
		}
	}
}
