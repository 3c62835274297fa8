/*
 * Sends a purchase-verification request over NCSLink and handles its answer. Setup fixes the
 * protocol, the destination id and the request and answer payload kinds, then registers
 * handlerAnswer under that destination and answer id. Request with arguments fills a
 * VersionedRecord from its parameters and from client and in-app purchase state, then hands it to
 * the base Request.
 */
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;
using System;

namespace BILL
{
	public class PurchaseVerify : NmZalderenHandler<CONNECTION.NCSLink, PurchaseVerify>
	{
		public override void InitZalderenHandler()
		{
			base.protocol		= ProtocolKind.DPNETWORK;
			base.dstId			= 6;
			base.reqPayload		= new PurchaseRequest(PurchaseRequest.PurchaseRequestCode.PURCHASEVERIFY_REQ_NFY,null);
			base.ansPayload		= new PurchaseAnswer(PurchaseAnswer.PurchaseAnswerCode.PURCHASEVERIFY_ANS_NFY, null);
			
			base.serverZalderenLink = CONNECTION.NCSLink.Instance;
			base.serverZalderenLink.RegisterAnswerHandler((ServiceId)base.dstId, base.ansPayload.Id, handlerAnswer);
		}


		/// <summary>
		/// Does nothing; only the overload with arguments sends.
		/// </summary>
		public override void Request()
		{
		}

		public void Request(int margetType, string receipt, string signature, string parameter1, string purchaseCustomID, string productID)
		{
			base.srcId	= MyInfo.Instance.USN;


			VersionedRecord obj = new VersionedRecord();
			obj.bundleID			= GalvelioPlugin.GetBundleID();
			((BaseRequest)obj).marketType	= margetType;
			obj.receipt				= receipt;
			obj.signature			= signature;
			obj.purchaseData		= string.Empty;
			obj.purchaseToken		= string.Empty;
			obj.parameter1			= parameter1;
			obj.productID			= productID;

			obj.platform		= ClientInfo.Instance.Platform;
			obj.purchaseCustomID	= purchaseCustomID;
			obj.isBookmarkPlus1		= InAppBuy.Instance.lastSSN;
			obj.Version				= InAppBuy.Instance.lastCategory;
			// Revision is 1 when CommonTools.AllinState() returns true, otherwise 0.
			obj.Revision			= CommonTools.AllinState() ? 1 : 0;


			
			Request(obj);
		}		
	}
}
