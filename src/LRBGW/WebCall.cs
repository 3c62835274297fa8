/*
 * Relays web calls through service 9 on the shared NCSLink. Each request packs a caller key, the
 * client platform, a full URL made by prefixing a base address to the given path, and a body.
 * Request takes the base from the configured contents server; RequestSportsBook takes it from
 * SportsBookUtil.GetBaseUrl.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace LRBGW
{
    public class WebCall : NmZalderenHandler<NCSLink, WebCall>
    {
        public WebCall() { }

        public override void InitZalderenHandler()
        { 
            protocol = ProtocolKind.ZALDEREN;
            dstId = 9;
            reqPayload = new ChannelEntry(ChannelEntry.ChannelCode.WebCall, null);
            ansPayload = new LayerEntry(LayerEntry.LayerCode.WebCall, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request()
        { 
		   //EMPTY
        }

        public void Request(int key, string url)
        {
            // An omitted body defaults to the empty JSON object "{}".
            Request(key, url, "{}");
        }

        public void Request(int key, string url, string body)
        {
            srcId = ZalbeZa<MyInfo>.Instance.USN;
            TextRecord2 _payload = new TextRecord2();
            _payload.Code = key;
            _payload.Title = ZalbeZa<ClientInfo>.Instance.Platform;
            // string.Format joins base and path with no separator: a base ending in "/api" and a
            // path "/list" give "/api/list", so the slash must come from one side.
            _payload.Summary = string.Format("{0}{1}", ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("membership.contentsserver"), url);
            _payload.Notes = body;

            // No overload in this class takes a TextRecord2, so this resolves to the inherited
            // Request; there is no try/catch, so errors propagate directly.
            Request(_payload);
        }

        public void RequestSportsBook(int key, string url, string body)
        {
            srcId = ZalbeZa<MyInfo>.Instance.USN;
            TextRecord2 _payload = new TextRecord2();
            _payload.Code = key;
            _payload.Title = ZalbeZa<ClientInfo>.Instance.Platform;
            string server = SportsBookUtil.GetBaseUrl();
            _payload.Summary = string.Format("{0}{1}", server, url);
            _payload.Notes = body;

            Request(_payload);
        }
    }
}
