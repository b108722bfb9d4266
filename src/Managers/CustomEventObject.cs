using System;

namespace GalmeVio.Managers
{
    /// <summary>
    /// Event data with a message and a value, such as how long a notice stays.
    /// </summary>
    public class CustomEventObject<T> : EventArgs
    {
        public object message;
        public T time;
    }
}
