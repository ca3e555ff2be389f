/*
 * Wraps Unity's console logging. Every overload ends in the three-argument log, which adds prefix
 * and picks Log, LogError or LogWarning by TYPE.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class Logger
{
    /// <summary>
    /// Public and writable, so changing it affects every later message.
    /// </summary>
    public static string prefix = "[DBG] ";

    public enum TYPE
    {
        NORMAL,
        ERROR,
        WARN,
    }

    /// <summary>
    /// 通常メッセージ出力
    /// </summary>
    public static void log(object message)
    {
        log(message, null, TYPE.NORMAL);
    }

    public static void log(object message, TYPE type)
    {
        log(message, null, type);
    }

    /// <summary>
    /// 全メッセージ出力
    /// </summary>
    public static void log(object message, UnityEngine.Object context, TYPE type)
    {
        // Outside a development build nothing is written.
        if(!Debug.isDebugBuild)
        {
            return;
        }

        switch(type)
        {
            case TYPE.NORMAL:
                Debug.Log(prefix + message, context);
                break;   
                
            case TYPE.ERROR:
                Debug.LogError(prefix + message, context);
                break;
                
            case TYPE.WARN:
                Debug.LogWarning(prefix + message, context);
                break;   
        }
    }
}
