using System;
using System.Threading.Tasks;

namespace Zalvinor.Quamevel.Library
{
    public static class SyviDorParallel
    {
        /// <summary>
        /// 작업들을 병렬로 실행하고 모두 끝날 때까지 기다립니다.
        /// </summary>
        public static void Invoke(params Action[] actions)
        {
            Parallel.Invoke(actions);
        }
    }
}
