/*
 * Sends analytics events to Flurry. initialize starts a Flurry session only when an API key is
 * present. sendLog does not pass the caller's pairs straight through: getFormattedParams and
 * getFormattedInfo pack them into brace-wrapped strings of up to five pairs each, which become
 * param1, param2 and so on. sendLog then adds appID, userID and a Unix-seconds timestamp, sends
 * the dictionary to Flurry and echoes it through logDictionary to the local log.
 */
using System;
using System.Collections.Generic;
using Prime31;
using System.Linq;
using System.Text;

using Tools.Utils;

namespace Tools.Tracking
{
    public class TrackingFlurry : Tracking
    {
        public TrackingFlurry() : base()
        {
        }

        public override void initialize(Parameters p_args)
        {
            // variables
            String apiKey = null;
            // Debug logging defaults to true here and also when DEBUG_MODE is missing from the
            // parameters.
            bool debug     = true;

            // set the variables
            apiKey = p_args.getString(FlurryConstants.API_KEY, null);
            debug = p_args.getBool(FlurryConstants.DEBUG_MODE, true);

            // Without an API key no session is started; canInitializeFlurry logs the warning.
            if( canInitializeFlurry(apiKey) == true )
            {
                Log.info("[TOOLS] " + String.Format("Initializing flurry analytics with api key {0} and log mode {1}...", apiKey, debug ? "enabled" : "disabled"));
               
                // set debugg logging
                FlurryAnalytics.setLogEnabled(debug);

                // start a new session
                FlurryAnalytics.startSession(apiKey, debug);
            }
        }

        public override void sendLog(string p_eventName, Dictionary<string,string> p_params)
        {
            Dictionary<string, string> convertedParams = new Dictionary<string, string>();

            // Group keys start at 1, so three groups become param1, param2 and param3.
            int idx = 1;
            foreach (StringBuilder sb in this.getFormattedParams(p_params))
            {
                string param = string.Format("param{0}", idx);
                convertedParams.Add(param, sb.ToString());
                idx++;
            }

            string appId = "appId";
            string userId = "userId";
            string timeStamp = this.getTimeStamp();

            // Dictionary.Add throws on a duplicate key, but these three names never match the
            // paramN keys added above.
            convertedParams.Add("appID", appId);
            convertedParams.Add("userID", userId);
            convertedParams.Add("timestamp", timeStamp);
                
            // log them events
            FlurryAnalytics.logEvent(p_eventName, convertedParams);

            // a simple inefficient debugger
            this.logDictionary(p_eventName, convertedParams);
        }

      
        public override void shutdown()
        {
            Log.info("[TOOLS] Shutting down Tracking Flurry");
        }

        #region private methods

        private string getTimeStamp()
        {
            // Whole seconds since the Unix epoch in UTC; for example 90.7 seconds is truncated to
            // "90".
            TimeSpan t = (DateTime.UtcNow - new DateTime(1970, 1, 1));

            return ((int)t.TotalSeconds).ToString();
        }

        /// <summary>
        /// Return a list of stringbuilder, each holding up to 5 params;
        /// </summary>
        private List<StringBuilder> getFormattedParams(Dictionary<string, string> p_params)
        {
            List<StringBuilder> sbs = new List<StringBuilder>();

            int closingBraceIdx = 0;
            int indexStringBuilder = -1;
            for (int i = 0; i < p_params.Count; i++)
            {
                // A new group starts at i = 0, 5, 10 and so on; before it starts, the previous
                // group's trailing ", " is replaced by " }". For example, seven pairs give one
                // group of five and one group of two.
                if (i % 5 == 0)
                {
                    if (i > 0)
                    {
                        closingBraceIdx = sbs[indexStringBuilder].Length - 2;

                        sbs[indexStringBuilder].Remove(closingBraceIdx, 2);

                        sbs[indexStringBuilder].Append(" }");
                    }

                    indexStringBuilder++;
                    sbs.Add(new StringBuilder("{ "));
                }

                sbs[indexStringBuilder].Append(this.getFormattedInfo(i, p_params));
                sbs[indexStringBuilder].Append(", ");
            }

            // With no pairs, no group exists and indexStringBuilder is still -1, so returning here
            // keeps the code below from reading sbs[-1].
            if (sbs.Count == 0)
            {
                return sbs;
            }

            // Closes the last group, which the loop leaves ending in ", ".
            closingBraceIdx = sbs[indexStringBuilder].Length - 2;

            sbs[indexStringBuilder].Remove(closingBraceIdx, 2);

            sbs[indexStringBuilder].Append(" }");

            return sbs;
        }

        private string getFormattedInfo(int idx, Dictionary<string, string> p_params)
        {
            // ElementAt walks Keys and Values to position idx, and a Dictionary enumerates both in
            // the same order, so the key and value match; the result looks like key : "value".
            return string.Join(" : ", new string[] { p_params.Keys.ElementAt(idx), "\"" + p_params.Values.ElementAt(idx) + "\"" } );
        }

        private void logDictionary(string p_eventName, Dictionary<string, string> p_params)
        {
            // One line per entry in key : value form, written only to the local log.
            StringBuilder str = new StringBuilder("Tracking Event Log for eventName: ");
            str.Append(p_eventName);
            str.Append("\n");

            foreach (KeyValuePair<string, string> pair in p_params)
            {
                str.Append(string.Format("{0} : {1}", pair.Key, pair.Value));
                str.Append("\n");
            }

            Log.info("[TOOLS] " + str.ToString());
        }

        private bool canInitializeFlurry(string p_apiKey)
        {
            // Both a null key and an empty key fail.
            if (string.IsNullOrEmpty(p_apiKey))
            {
                Log.warning("[TOOLS] Flurry api key is not set!");

                return false;
            }

            return true;
        }

        #endregion
    }
}
