/*
 * Wraps System.Timers.Timer in helpers that start a timer running the given action after each
 * delay and return it as IDisposable, so disposing it stops further calls.
 */
using System.Timers;
using UnityEngine;

namespace DailyCoding.EasyTimer
{
    public static class EasyTimer
    {
        public static System.IDisposable SetInterval(System.Action method, int delayInMilliseconds)
        {
            System.Timers.Timer timer = new System.Timers.Timer(delayInMilliseconds);
            timer.Elapsed += (source, e) => method.Invoke();
            timer.Enabled = true;
            timer.Start();
            return timer;
        }
 
        public static System.IDisposable SetTimeout(System.Action method, int delayInMilliseconds)
        {
            System.Timers.Timer timer = new System.Timers.Timer(delayInMilliseconds);
            timer.Elapsed += (source, e) => method.Invoke();
            // With AutoReset false the timer fires once, while SetInterval repeats every delay.
            timer.AutoReset = false;
            timer.Enabled = true;
            timer.Start();

            return timer;
        }
    }
}
