using System.Threading;

namespace DrareVo.Common {
    /// <summary>   Interlocked 연산으로 On/Off 상태를 관리한다. </summary>
    public class NmAtomicStatus {
        /// <summary>
        /// 0 means Off and 1 means On. The field only ever holds these two values.
        /// </summary>
        private int stateValue                      = 0;

        public void On() {
            Interlocked.Exchange(ref stateValue, 1);
        }

        public void Off() {
            Interlocked.Exchange(ref stateValue, 0);
        }

        /// <summary>   Off 상태일 때만 On 으로 바꾸고 성공 여부를 돌려준다. </summary>
        public bool CasOn() {
            return Interlocked.CompareExchange(ref stateValue, 1, 0) == 0;
        }

        /// <summary>   On 상태일 때만 Off 로 바꾸고 성공 여부를 돌려준다. </summary>
        public bool CasOff() {
            return Interlocked.CompareExchange(ref stateValue, 0, 1) == 1;
        }

        public bool IsOn() {
            // A plain read with no memory barrier, so another thread may see the change a little
            // later.
            return stateValue == 1;
        }

        public bool IsOff() {
            return stateValue == 0;
        }
    }
}
