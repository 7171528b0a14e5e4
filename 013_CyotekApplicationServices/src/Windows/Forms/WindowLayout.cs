/*
 * Holds a window's saved placement, title, caption, expanded flag and recent-file list, and moves
 * them to and from XML. WriteXml emits one wrapping element with a child per value, adding the
 * recent-files group only when the list is non-null. ReadXml walks every element the reader yields
 * and fills whichever property matches its name.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using Cyotek.Xml;

namespace Cyotek.ApplicationServices.Windows.Forms
{
	/// <summary>
	///  Defines layout information relating to a window
	/// </summary>
	internal sealed class WindowLayout
	{
		public List<string> RecentFiles { get; set; }

		public Point Location { get; set; }

		public string Title { get; set; }

		public string Caption { get; set; }

		public Size Dimensions { get; set; }

		public bool IsExpanded { get; set; }

		/// <summary>
		/// Unmatched elements are skipped, and properties with no matching element keep their
		/// current values.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			while (reader.Read())
			{
				if (reader.IsStartElement())
				{
					string name;

					name = reader.Name;

					if (name == StringResourceLoader.LookupString(7847))
					{
						Title = reader.ReadString();
					}
					else if (name == StringResourceLoader.LookupString(7509))
					{
						Caption = reader.ReadString();
					}
					else if (name == StringResourceLoader.LookupString(7540))
					{
						Location = reader.ReadElementContentAsPoint();
					}
					else if (name == StringResourceLoader.LookupString(7527))
					{
						Dimensions = reader.ReadElementContentAsSize();
					}
					else if (name == StringResourceLoader.LookupString(7433))
					{
						IsExpanded = reader.ReadElementContentAsBoolean();
					}
					else if (name == StringResourceLoader.LookupString(7644))
					{
						// A fresh list replaces any earlier one, so a second group overwrites
						// rather than appends.
						RecentFiles = new List<string>();
						using (XmlReader subReader = reader.ReadSubtree())
						{
							// A subtree reader starts before its root, so this first Read moves it
							// onto the group element.
							subReader.Read();

							while (!subReader.EOF)
							{
								if (subReader.IsStartElement() && subReader.Name == StringResourceLoader.LookupString(7629))
								{
									// Reading the content moves past the end tag, so this branch
									// needs no extra Read.
									RecentFiles.Add(subReader.ReadElementContentAsString());
								}
								else
								{
									subReader.Read();
								}
							}
						}
					}
				}
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement(StringResourceLoader.LookupString(7175));
			writer.WriteElementString(StringResourceLoader.LookupString(7092), Title);
			writer.WriteElementString(StringResourceLoader.LookupString(6956), Caption);
			writer.WriteElementString(StringResourceLoader.LookupString(7053), Location);
			writer.WriteElementString(StringResourceLoader.LookupString(7106), Dimensions);
			writer.WriteElementString(StringResourceLoader.LookupString(7096), IsExpanded);
			// A null list writes no group, while an empty list writes an empty group.
			if (RecentFiles != null)
			{
				writer.WriteStartElement(StringResourceLoader.LookupString(6182));
				foreach (string fileName in RecentFiles)
				{
					writer.WriteElementString(StringResourceLoader.LookupString(3891), fileName);
				}

				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}
	}
}
