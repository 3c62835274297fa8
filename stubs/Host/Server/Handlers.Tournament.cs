// Stands in for the slot tournaments' server side (TCP service 10, TOURNAMENT/* handlers: the client sends
// NotificationMessage.<kind>, the server answers ActionPacket.<kind>). Protocol: /tmp/tools/slots-protocol.md.
using System;
using System.Collections.Generic;
using App.Models;

namespace Host.Server
{
    public static partial class Handlers
    {
        static void RegisterTournament(GameServer g)
        {
        }
    }
}
