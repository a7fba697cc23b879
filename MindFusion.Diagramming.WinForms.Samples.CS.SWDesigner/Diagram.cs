/*
 * Holds a named diagram's data string and stores it as a small XML file named from its unique id
 * plus ".cdg" inside a given folder. Save writes Name and Image elements, and Load reads them back
 * by scanning element names. Load sets the fields directly and raises no Changed event.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;

namespace MindFusion.Diagramming.WinForms.Samples.CS.SWDesigner
{
	public class Diagram
	{
		private string _name;
		private string _diagData;
		private string _id;

		public Diagram(string name, string uniqueName)
		{
			_name = name;
			_diagData = "";
			_id = uniqueName;
		}

		public event ChangedEvent Changed;

		public bool Save(string folder)
		{
			// The folder is joined by plain concatenation, so it must end with a separator:
			// "C:\d\" plus id "a1" gives "C:\d\a1.cdg".
			XmlWriter writer = new XmlTextWriter(folder + _id + ".cdg", System.Text.Encoding.Default);

			writer.WriteStartDocument(true);

			writer.WriteStartElement("Diagram");
			writer.WriteElementString("Name", _name);
			writer.WriteElementString("Image", _diagData);
			writer.WriteEndElement();

			writer.WriteEndDocument();
			writer.Close();

			return true;
		}

		public bool Load(string folder)
		{
			// A missing file returns false and leaves the fields unchanged.
			if (!File.Exists(folder + _id + ".cdg"))
				return false;

			XmlTextReader reader = new XmlTextReader(folder + _id + ".cdg");
			reader.DtdProcessing = DtdProcessing.Ignore;
			reader.XmlResolver = null;
			try
			{
				while (reader.Read())
				{
					switch (reader.Name)
					{
						case "Name":
							// An empty name is written as <Name />, which has no text to read past.
							if (reader.IsEmptyElement) { _name = ""; break; }
							// Steps onto the text node to take its value, then steps past it.
							reader.Read();
							_name = reader.Value;
							reader.Read();
							break;
						case "Image":
							reader.Read();
							_diagData = reader.Value;
							reader.Read();
							break;
					}
				}
			}
			finally
			{
				reader.Close();
			}

			return true;
		}

		public string Name
		{
			set 
			{
				_name = value;
				// Fires after every assignment, even when the new value equals the old one.
				if (Changed != null) Changed(this, new EventArgs());
			}
			get { return _name; }
		}

		public string Data
		{
			set 
			{
				_diagData = value;
				if (Changed != null) Changed(this, new EventArgs());
			}
			get { return _diagData; }
		}

		public string Id
		{
			get { return _id; }
		}
	}
}
