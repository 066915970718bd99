/*
 * Reads legacy CM6 XML that describes sheet ranges. The list reader walks a node's children and
 * builds one range reader for each "Attribute" child. Each range reader takes four bounds from its
 * node. It then gathers the "Attribute" entries nested under any "CellAttributes" child into cell
 * attribute objects.
 */
using Mivotor.Common.Serialization;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Mivotor.Common.Controls.SpreadsheetControl {
	class Cm6SheetRangeLookout : Mivotor.Common.Serialization.Cm6Legacy.ICM6Deserializable {
		public int UpperRow { get; set; }
		public int LowerRow { get; set; }
		public int LeftCol { get; set; }
		public int RightCol { get; set; }
		public List<CellAttributes> CellAttributes { get; set; }

		#region ICM6Deserializable Members

		public void ReadXml(XmlNode node) {
			UpperRow = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node,
				"UpperRow");
			LowerRow = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node,
				"LowerRow");
			LeftCol = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node,
				"LeftCol");
			RightCol = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node,
				"RightCol");
			// The list is replaced on every read, so reading again does not add to earlier
			// entries.
			CellAttributes = new List<Mivotor.Common.Controls.SpreadsheetControl.CellAttributes>();
			foreach (XmlNode item in node) {
				// Children with other names are skipped, and several "CellAttributes" children all
				// add to the same list.
				if (item.Name == "CellAttributes") {
					//attributes
					foreach (XmlNode itemRange in item) {
						if (itemRange.Name == "Attribute") {
							var list = new Mivotor.Common.Controls.SpreadsheetControl.CellAttributes();
							list.ReadXml(itemRange);
							this.CellAttributes.Add(list);
						}
					}
				}
			}
		}

		#endregion
	}

	class Cm6SheetRangeLookoutList : List<Cm6SheetRangeLookout>, Mivotor.Common.Serialization.Cm6Legacy.ICM6Deserializable {

		#region ICM6Deserializable Members

		public void ReadXml(XmlNode node) {
			// Clearing first makes a second read replace the contents instead of appending to
			// them.
			Clear();
			foreach (XmlNode item in node) {
				if (item.Name == "Attribute") {
					var list = new Cm6SheetRangeLookout();
					list.ReadXml(item);
					Add(list);
				}
			}
		}

		#endregion
	}
}
