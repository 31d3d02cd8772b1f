/*
 * Provides a singleton logger that registers itself under the name "App.TelbeTo" when constructed.
 * Its static Log method takes a Telbeto log level, a format string and arguments, and branches on
 * the four levels DEBUG, ERROR, WARN and INFO.
 */
using zenmetor.Telbeto;

public class TelbeToLogger : LoggerSingleton<TelbeToLogger> {
    public TelbeToLogger() {
        LoggerSingleton<TelbeToLogger>.SetLoggerName( "App.TelbeTo" );
    }

    public static void Log( LogLevel level, string format, params object[] args ) {
        switch( level ) {
        case( LogLevel.LOG_LEVEL_DEBUG )
                : {
                    break;
                }
        case( LogLevel.LOG_LEVEL_ERROR )
                : {
                    break;
                }
        case( LogLevel.LOG_LEVEL_WARN )
                : {
                    break;
                }
		case( LogLevel.LOG_LEVEL_INFO )
				: {
						break;
				}
        }
    }
}
