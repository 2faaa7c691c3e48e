/*
 * Adds up per-frame deltas into a running total and fires a callback whenever a cycle length has
 * built up.
 */
namespace TIME
{
    public class Timer
    {
        public delegate void CallBack();
        public float TotalTime {get;set;} = 0;
        float m_elapsedTime = 0;
        float m_cycleTime = 1;
        public Timer(float cycleTime = 1)
        {
            m_cycleTime = cycleTime;
        }
        public void Clear()
        {
            m_elapsedTime = 0;
            TotalTime = 0;
        }
        public void Process(float deltaTime, CallBack callBack)
        {
            TotalTime += deltaTime;
            m_elapsedTime += deltaTime;
            
            if (m_elapsedTime >= m_cycleTime)
            {
                // The modulo keeps the overshoot, and the callback fires at most once per call, so
                // cycle 1 with delta 2.5 leaves 0.5 and calls once.
                m_elapsedTime %= m_cycleTime;
                if (callBack != null) callBack();
            }
        }
    }
}
