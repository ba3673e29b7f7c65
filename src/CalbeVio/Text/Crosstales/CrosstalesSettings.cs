/*
 * Holds three word-list resource names, passed through the constructor unchanged. The setters are
 * protected, so only the class and its subclasses can change them later.
 */
using CalbeVio.Extensions;
using CalbeVio.Text.Crosstales;
using UnityEngine;

namespace CalbeVio.Text.Crosstales
{
	public class CrosstalesSettings
	{
		public CrosstalesSettings(
			string badWordResourceLTR,
			string badWordResourceRTL,
			string badWordResourceGlobal)
		{
			this.BadWordResourceLTR = badWordResourceLTR;
			this.BadWordResourceRTL = badWordResourceRTL;
			this.BadWordResourceGlobal = badWordResourceGlobal;
		}

		public string BadWordResourceLTR { get; protected set; }
		public string BadWordResourceRTL { get; protected set; }
		public string BadWordResourceGlobal { get; protected set; }
	}

}
