/*
 * Persists a recharge timestamp as text in the app's data folder, maps ISO currency codes to
 * display symbols, and searches transform hierarchies by name.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

public static class UTIL
{
    public static DateTime LoadLastRechargedTime(){
        DateTime lct = new DateTime();
        string path = Application.persistentDataPath + "/lct.bin";
        if(File.Exists(path))
        {
            // The file holds DateTime.ToBinary as decimal text written by SaveLastRechargedTime,
            // and non-numeric content makes Int64.Parse throw; without the file the current time
            // is returned.
            string lctStr = File.ReadAllText(path);
            long lctLong = Int64.Parse(lctStr);
            lct = DateTime.FromBinary(lctLong);
        }else
        {
            lct = DateTime.Now;
        }

        return lct;
    }

    public static void SaveLastRechargedTime(double rechargingTime){
        string path = Application.persistentDataPath + "/lct.bin";
        DateTime lct = DateTime.Now;
        // Stores the moment rechargingTime seconds before now, so 30 saves a time 30 s in the
        // past.
        lct = lct.Subtract(TimeSpan.FromSeconds(rechargingTime));
        long lctLong = lct.ToBinary();
        string lctStr = lctLong.ToString();
        File.WriteAllText(path, lctStr);
    }

	public static class CurrencyTools {
		static Dictionary<string, string> map;
		/// <summary>
		/// Runs once, on first use, over every culture .NET reports; JPY is given a fixed symbol
		/// instead of its culture's.
		/// </summary>
		static CurrencyTools() {
			map = new Dictionary<string, string>();
			 map.Clear();
			 System.Globalization.CultureInfo[] cultureList = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures);
			foreach(System.Globalization.CultureInfo culture in cultureList)
			{
			  try
			  {
			    // Cultures that RegionInfo rejects throw and are skipped by the empty catch; a key
			    // that already exists also makes Add throw, so the first culture for a currency
			    // code wins.
			    System.Globalization.RegionInfo region = new System.Globalization.RegionInfo(culture.LCID);
			    if(region != null)
			    {
			      string currency_code = region.ISOCurrencySymbol;
			      string symbol = culture.NumberFormat.CurrencySymbol;
				  if (currency_code == "JPY") {
					symbol = "￥";
				  }
    			  map.Add(currency_code, symbol);
			    }
			  }
			  catch{}
			}
		}

		public static string TryGetCurrencySymbol(string currency_code)
		{
			// Unknown codes fall back to the code itself, so "XYZ" returns "XYZ"; a null code
			// makes ContainsKey throw ArgumentNullException.
			string result = currency_code;
			if (map.ContainsKey(currency_code)) {
				result = map[currency_code];
			}
			return result;
		}
	}

    public static class BONE
    {
        /// <summary>
        /// Depth-first search that checks current before its children in index order and returns
        /// the first transform with that name, or null if none has it.
        /// </summary>
        public static Transform SearchHierarchyForBone(Transform current, string name)
        {
            if (current.name == name) return current;

            for(int i = 0; i < current.childCount; ++i)
            {
                Transform found = SearchHierarchyForBone(current.GetChild(i), name);
                if (found != null) return found;
            }

            return null;
        }
    }
}
