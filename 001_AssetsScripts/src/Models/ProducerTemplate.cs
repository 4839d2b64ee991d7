/*
 * Holds producer settings read from JSON: a range per resource name, a product size range, and
 * whether the object removes itself when empty.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Models.Base;
using Assets.Scripts.Tools.WorkWithFiles;
using Range = Assets.Scripts.Models.Base.Range;

namespace Assets.Scripts.Models
{
	public class ProducerTemplate
	{
		public ProducerTemplate(JSONObject json)
		{
			Resources = MyJsonHelper.GetDictStringRange(json["resources"]);
			ProductSize = MyJsonHelper.GetRange(json["product_size"], 0, 1);
			SelfDestroyWhenEmpty = MyJsonHelper.GetBoolField(json, "destroy_when_empty", false);
		}

		public Dictionary<string, Range> Resources { get; private set; }

		public Range ProductSize { get; private set; }

		/// <summary>
		/// должен ли объект удалиться, когда не останется ресурсов
		/// </summary>
		public bool SelfDestroyWhenEmpty { get; set; }

		/// <summary>
		/// Not read from JSON by the constructor; it stays null until it is assigned.
		/// </summary>
		public string DefaultPrefab { get; set; }
	}
}
