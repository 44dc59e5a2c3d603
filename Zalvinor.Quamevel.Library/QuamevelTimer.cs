using System.Threading;

namespace Zalvinor.Quamevel.Library
{
    /// <summary>
    /// 한 번만 동작하는 타이머. 콜백의 state 는 이 QuamevelTimer 입니다.
    /// </summary>
    public class QuamevelTimer
    {
        public Timer threadingTimer;
        public string TimerGuid;

        public QuamevelTimer(string timerGuid, TimerCallback callback, int dueTime)
        {
            TimerGuid = timerGuid;
            threadingTimer = new Timer(callback, this, dueTime, Timeout.Infinite);
        }
    }
}
