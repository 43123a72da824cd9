/*
 * Serializable log severity levels: Info is 0, Warning 1 and Error 2.
 */
using System;

namespace InControl
{
    [Serializable]
    public enum LogMessageType
    {
        Info,
        Warning,
        Error
    }
}
