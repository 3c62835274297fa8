using System.IO;

namespace App.Models
{
    /// <summary>
    /// The base for network messages. The id is fixed at construction, while the peer can be
    /// replaced later.
    /// </summary>
    public abstract class NetMessage
    {
        private uint id;
        private IBinaryPacket peer;
        /// <summary>
        /// Reads the peer into a fresh object of the class that AnswerTable gives for this
        /// message class and id. Without an entry the peer is left as it is.
        /// </summary>
        public virtual bool Deserialize(System.IO.MemoryStream stream)
        {
            System.Type type = AnswerTable.Find(GetType(), id);
            if (type == null) return false;
            peer = (IBinaryPacket)System.Activator.CreateInstance(type);
            peer.Serialize(stream);
            return true;
        }
    
        public NetMessage(uint id, IBinaryPacket peer )
        {
            this.id = id ;
            this.peer = peer ;
        }
        
        /// <summary>
        /// Leaves the id at 0 and the peer at null.
        /// </summary>
        public NetMessage(){} 
        
        public uint Id
        { 
            get { return  this.id ; } 
        }
        
        public IBinaryPacket Peer
        { 
            get { return  this.peer ; } set { this.peer = value ; } 
        }
    }
}
