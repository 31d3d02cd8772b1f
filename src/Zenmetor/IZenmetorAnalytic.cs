/*
 * Defines the analytics interface and the enums it takes. Generic events carry a name, three
 * string fields, a level and a value, with an optional dictionary. Typed calls log purchases,
 * tutorial steps, mission outcomes and currency spent or earned. Every typed call except the
 * tutorial one carries the same tail of mission id, type and tier, hard and soft currency
 * balances, seconds in game and a free-form dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Zenmetor
{
    namespace ZenmetorAnalytic
    {
        /// <summary>
        /// HC and SC match the HCBalance and SCBalance parameters; TC comes with the
        /// thirdCurrencyName string in the sink and source calls.
        /// </summary>
        public enum CurrencySinkType
        {
	        HC_SINK,
            SC_SINK,
            TC_SINK
        }

        public enum CurrencySourceType
        {
            HC_SOURCE,
            SC_SOURCE,
            TC_SOURCE
        }
		
        /// <summary>
        /// One enum covers a mission's start and both of its outcomes, all logged through
        /// LogMissionResolution.
        /// </summary>
        public enum MissionResolution
        {
             MISSION_STARTED,
             MISSION_COMPLETED,
             MISSION_FAILED,
        }
		
		public interface IZenmetorAnalytic
		{
			void LogEvent(String name, String st1, String st2, String st3, int level, int val);
			/// <summary>
			/// Same as the overload above, plus a dictionary of extra data.
			/// </summary>
			void LogEvent(String name, String st1, String st2, String st3, int level, int val, Dictionary<string,object> data);

			/// <summary>
			/// gameProvidedUserID is the only identity property the game can set; the service,
			/// device, environment and game names are read-only.
			/// </summary>
			string gameProvidedUserID{ get; set; }
			
            string serviceProvidedUserID { get; }
            string deviceID { get; }
            string environmentName { get; }
            string gameName { get; }

            void SetHeartbeatPeriod(int seconds);

            /// <summary>
            /// PriceInUSCents is an integer count of cents, so a price of 4.99 dollars is passed as
            /// 499.
            /// </summary>
            void LogIAP( int PriceInUSCents,
                         string productId,
                         string missionId,
                         string missionType,
                         string tier,
                         int HCBalance,
                         int SCBalance,
                         int secondsInGame,
                         Dictionary<string,object> userData );

            void LogTutorialStepComplete( string stepName,
                                int stepNumber,
                                int secondsInGame,
                                Dictionary<string,object> userData );

			void LogMissionResolution( MissionResolution resolution,
                                 string failureReason,
                                 string missionId,
                                 string missionType,
                                 string tier,
                                 int HCBalance,
                                 int SCBalance,
                                 int secondsInGame,
                                 Dictionary<string,object> userData );
			
            /// <summary>
            /// Parameter order matches LogCurrencySource, with CurrencySinkType in place of
            /// CurrencySourceType and item and itemCategory in place of source and sourceType.
            /// </summary>
            void LogCurrencySink(  int cost, //1
                                   CurrencySinkType currency,//2
                                   string thirdCurrencyName, //3
                                   string item, //4
                                   string itemCategory,//5
                                   string missionId,
                                   string missionType,
                                   string tier,
                                   int HCBalance,
                                   int SCBalance,
                                   int secondsInGame,
                                   Dictionary<string,object> userData );

            void LogCurrencySource( int cost,
                                    CurrencySourceType currency,
                                    string thirdCurrencyName,
                                    string source,
                                    string sourceType,
                                    string missionId,
                                    string missionType,
                                    string tier,
                                    int HCBalance,
                                    int SCBalance,
                                    int secondsInGame,
                                    Dictionary<string,object> userData );
        }
    }
}
