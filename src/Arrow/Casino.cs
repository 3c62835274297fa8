// The Arrow.Casino namespaces that the video poker files import (Proto: the packets, Network: the link). Those files
// call nothing from them: the packets and the link they use are App.Models and GameNetwork.
namespace Arrow.Casino.Proto { }
namespace Arrow.Casino.Network { }
