// Stand-in for the Parse backend: saving prints the class and its fields instead of sending them.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
	public class ParseObject
	{
		readonly string className;
		readonly List<KeyValuePair<string, object>> fields = new List<KeyValuePair<string, object>>();

		public ParseObject(string className) { this.className = className; }
		public static ParseObject Create(string className) { return new ParseObject(className); }
		public void Add(string key, object value) { fields.Add(new KeyValuePair<string, object>(key, value)); }

		public Task SaveAsync()
		{
			Debug.Log("[backend] " + className + " " + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value)));
			return Task.CompletedTask;
		}
	}
}
