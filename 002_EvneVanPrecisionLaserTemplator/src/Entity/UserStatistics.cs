/*
 * Keeps a usage count for each tag string and guards every read and write of the dictionary with
 * one lock. Increment and CreateItem add to the counts, and Clear sets them to zero.
 * GetStatsForUpdate copies every pair into UserStatistic items.
 */
using EvneVan.Web.Contract.Entity;
using System.Collections.Generic;
using System.ServiceModel;
using EvneVan.Web.Contract;
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.DataAccess;
using System.Collections;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
	public class UserStatistics
	{
		/// <summary>
		/// This lock is static while the dictionary belongs to each instance, so all instances
		/// share this one lock.
		/// </summary>
		private static object _lockObject = new object();

		public bool HasStatistics
		{
			get
			{
				lock (_lockObject)
				{
					// Clear keeps keys at zero instead of removing them, so this stays true after
					// Clear once any tag was counted.
					return _usageItems.Count > 0;
				}
			}
		}

		public void Increment(string tag)
		{
			lock (_lockObject)
			{
				if (!_usageItems.ContainsKey(tag))
				{
					_usageItems.Add(tag, 0);
				}
				_usageItems[tag]++;
			}
		}

		public void Clear()
		{
			lock (_lockObject)
			{
				// The keys are copied first because assigning through the indexer while
				// enumerating Keys would invalidate the enumerator.
				foreach (string tag in new List<string>(_usageItems.Keys))
				{
					_usageItems[tag] = 0;
				}
			}
		}

		public IEnumerable GetKeys()
		{
			// The keys are copied under the lock, so a tag added meanwhile cannot break the
			// enumeration.
			List<string> keys;
			lock (_lockObject)
			{
				keys = new List<string>(_usageItems.Keys);
			}
			foreach (string key in keys)
			{
				yield return key;
			}
		}

		public int GetCount(string key)
		{
			lock (_lockObject)
			{
				// An unknown key throws KeyNotFoundException rather than returning zero.
				return _usageItems[key];
			}
		}

		public void CreateItem(string key, int count)
		{
			lock (_lockObject)
			{
				if (!_usageItems.ContainsKey(key))
				{
					_usageItems.Add(key, 0);
				}

				// This adds to any existing count: after two calls to Increment("a"),
				// CreateItem("a", 5) leaves 7.
				_usageItems[key] += count;
			}
		}

		public List<UserStatistic> GetStatsForUpdate()
		{
			List<UserStatistic> statsForUpdate = new List<UserStatistic>();
			lock (_lockObject)
			{
				foreach (KeyValuePair<string, int> pair in _usageItems)
				{
					UserStatistic item = new UserStatistic();
					item.Count = pair.Value;
					item.Tag = pair.Key;

					statsForUpdate.Add(item);
				}
			}

			return statsForUpdate;
		}

		private Dictionary<string, int> _usageItems = new Dictionary<string, int>();
	}
}
