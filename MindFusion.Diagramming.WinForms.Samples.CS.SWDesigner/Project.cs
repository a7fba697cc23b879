/*
 * Holds a project: its folder, its title, an ordered list of diagrams and a modified flag. Save
 * writes Project.cdp, an XML file listing diagram Ids, and has each Diagram save itself into the
 * same folder. Load reads that file and rebuilds the diagrams from it. Adding, removing or a
 * diagram's Changed event marks the project modified. Removed diagrams' Ids are queued, and their
 * .cdg files are deleted at the next Save.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace MindFusion.Diagramming.WinForms.Samples.CS.SWDesigner
{
	/// <summary>
	/// Summary description for Project.
	/// </summary>
	public class Project
	{
		#region Construction

		public Project()
		{
			_diagrams = new ArrayList();
			_filesToDelete = new ArrayList();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Only records the folder and title and marks the project modified, so the first Save
		/// creates the folder.
		/// </summary>
		public bool Create(string folder, string title)
		{
			_folder = folder;
			_title = title;

			_modified = true;

			return true;
		}

		public bool Save()
		{
			// An unmodified project is not written at all, and queued deletions wait until
			// something else changes.
			if (!_modified)
				return true;

			if (!Directory.Exists(_folder))
				Directory.CreateDirectory(_folder);

			// Deletes the files of removed diagrams, named Id + ".cdg" in the project folder.
			foreach(string file in _filesToDelete)
				File.Delete(_folder + file + ".cdg");
			_filesToDelete.Clear();

			XmlWriter writer = new XmlTextWriter(_folder+"Project.cdp", System.Text.Encoding.Default);
			try
			{
				writer.WriteStartDocument(true);
				writer.WriteStartElement("Project");
				writer.WriteAttributeString("Version", FileFormatVersion.ToString());

				SaveDiagrams(writer);

				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
			finally
			{
				writer.Close();
			}
			_modified = false;
			return true;
		}

		private bool SaveDiagrams(XmlWriter writer)
		{
			writer.WriteStartElement("Diagrams");
			// LoadDiagrams reads this Count back and compares it with the number of Diagram
			// elements actually read.
			writer.WriteAttributeString("Count", _diagrams.Count.ToString());
			foreach(Diagram item in _diagrams)
			{
				writer.WriteStartElement("Diagram");
				writer.WriteAttributeString("Id", item.Id);
				// Each diagram writes its own data into the project folder, while Project.cdp
				// records only its Id.
				item.Save(_folder);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			return true;
		}

		public bool Load(string folder)
		{
			_folder = folder;

			// Returns false without touching the diagrams when the folder has no Project.cdp.
			if (!File.Exists(_folder+"Project.cdp"))
				return false;

			_filesToDelete.Clear();

			XmlTextReader reader = new XmlTextReader(_folder+"Project.cdp");
			// With no resolver, external resources referenced by the file are not fetched.
			reader.XmlResolver = null;

			try
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.XmlDeclaration)
						continue;
					switch(reader.Name)
					{
						case "Diagrams" : LoadDiagrams(reader); break;
						default : break;
					}
				}
			}
			finally
			{
				reader.Close();
			}

			return true;
		}

		private bool LoadDiagrams(XmlReader reader)
		{
			int loaded = 0;
			// A missing Count attribute makes int.Parse throw.
			int diagramCount = int.Parse(reader.GetAttribute("Count"));
			int root = reader.Depth;

			_diagrams.Clear();
			if (diagramCount == 0)
				return true;
			// The reader advances until its depth returns to that of the Diagrams element, which
			// is its end tag. For example, with Diagrams at depth 1, its Diagram children at depth
			// 2 are read and the end tag at depth 1 stops the loop.
			do 
			{
				reader.Read();
				if (reader.Name == "Diagram")
				{
					Diagram diagram = new Diagram("", reader.GetAttribute("Id")); 
					diagram.Changed += new ChangedEvent(DiagramChanged);
					diagram.Load(_folder);
					_diagrams.Add(diagram);
					loaded++;
				}
			}
			while (root != reader.Depth);

			return loaded == diagramCount;
		}

		public void AddDiagram(Diagram diagram)
		{
			_diagrams.Add(diagram);
			// Subscribing here lets later edits to the diagram set _modified.
			diagram.Changed += new ChangedEvent(DiagramChanged);
			_modified = true;
		}

		public void DiagramChanged(object sender, EventArgs e)
		{
			_modified = true;
		}

		public void RemoveDiagram(Diagram diagram)
		{
			_diagrams.Remove(diagram);
			// The Id is queued so Save can delete the diagram's file; the list holds only Ids, not
			// diagrams.
			_filesToDelete.Add(diagram.Id);
			_modified = true;
		}

		#endregion

		#region Properties

		public bool IsModified { get { return _modified; } }

		public string Title { get { return _title; } set { _title = value; _modified = true; } }

		public Diagram[] Diagrams 
		{
			get
			{
				// Copies into a new array on each call, so callers can loop over it while the list
				// changes.
				Diagram[] diagrams = new Diagram[_diagrams.Count];
				for(int i = 0; i < _diagrams.Count; i++)
					diagrams[i] = (Diagram)_diagrams[i];
				return diagrams;
			}
		}

		/// <summary>
		/// Written as the Version attribute of the Project element.
		/// </summary>
		public static int FileFormatVersion { get { return 1; } } 

		#endregion

		#region Fields

		bool _modified;
		string _folder;
		string _title;
		ArrayList _diagrams;
		ArrayList _filesToDelete;

		#endregion
	}

}
