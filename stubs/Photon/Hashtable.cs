// Stands in for Photon PUN (Exit Games): ExitGames.Client.Photon.Hashtable, the property table of players and rooms.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    /// <summary>A missing key reads as null; null values may be stored.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object value; return TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }

        /// <summary>Applies changes as the cloud does: a null value removes its key.</summary>
        internal void Merge(Hashtable changes)
        {
            if (changes == null)
            {
                return;
            }
            foreach (KeyValuePair<object, object> entry in changes)
            {
                if (entry.Value == null)
                {
                    Remove(entry.Key);
                }
                else
                {
                    base[entry.Key] = entry.Value;
                }
            }
        }
    }
}
