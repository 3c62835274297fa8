using DataPool;

namespace DataPool
{
    /// <summary>
    /// NSAPアドレスを管理する。
    /// </summary>
    public class NSAPInfo : DrareVo.Common.ZalbeZa<NSAPInfo>
    {
        public NSAPInfo()
        {
        }
        
        /// <summary>
        /// ホストが記載されたもの
        /// </summary>
        public string host { get; set; }

        /// <summary>
        /// ポートが記載されたもの
        /// </summary>
        public int port { get; set; }

        /// <summary>
        /// タイムアウト
        /// </summary>
        public int timeout { get; set; }

        /// <summary>
        /// ポート
        /// </summary>
        public int[] policy_ports { get; set; }
    }
}

namespace DataPool
{
    /// <summary>
    /// 強制となるNSAPアドレスを管理する。
    /// </summary>
    public class ForceAddressInfo : DrareVo.Common.ZalbeZa<ForceAddressInfo>
    {
        public ForceAddressInfo()
        {
        }

        /// <summary>
        /// ホストが記載されたもの
        /// </summary>
        public string host { get; set; }

        /// <summary>
        /// ポートが記載されたもの
        /// </summary>
        public int port { get; set; }

        /// <summary>
        /// タイムアウト
        /// </summary>
        public int timeout { get; set; }

        /// <summary>
        /// ポート
        /// </summary>
        public int[] policy_ports { get; set; }
    }
}
