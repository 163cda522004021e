/*
 * Saves a command bar's left, top, docking position, row index and visibility to an XML file in
 * the task-options store directory, and applies them back later. Save and Load both return quietly
 * on a null bar and swallow every exception, so neither can fail its caller. Load needs a file
 * that an earlier Save wrote.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Office = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using XlDiffLib.TaskSettings;


namespace XlDiffLib.Extensibility
{
	/// <summary>
	/// Stores and restores the position of a command bar.
	/// </summary>
	[Serializable()]
	public class CmdBarPosition
	{

		/// <summary>
		/// XmlSerializer writes and reads these public fields, so renaming one changes its element
		/// name and files already written stop restoring that value.
		/// </summary>
		public int left;
		public int top;
		public Office.MsoBarPosition position;
		public int rowIndex;
		public bool visible;

		public static void Save(Office.CommandBar commandBar)
		{
			try
			{
				if (commandBar == null) return;

				CmdBarPosition cmdBarPos = new CmdBarPosition();
				cmdBarPos.left = commandBar.Left;
				cmdBarPos.top = commandBar.Top;
				cmdBarPos.position = commandBar.Position;
				cmdBarPos.rowIndex = commandBar.RowIndex;
				cmdBarPos.visible = commandBar.Visible;

				XmlSerializer xmlSerializer = new XmlSerializer(typeof(CmdBarPosition));
				Directory.CreateDirectory(TaskOptions.StoreDirectory);
				// FileMode.Create replaces any earlier file, so only the latest position is kept.
				using (FileStream fs = new FileStream(TaskOptions.StoreDirectory + @"\CmdBarPosition.xml", FileMode.Create))
				{
					xmlSerializer.Serialize(fs, cmdBarPos);
				}
			}
			catch
			{
			}
		}

		public static void Load(Office.CommandBar commandBar)
		{
			try
			{
				if (commandBar == null) return;

				CmdBarPosition cmdBarPos = null;
				try
				{
					XmlSerializer xmlSerializer = new XmlSerializer(typeof(CmdBarPosition));
					using (FileStream fs = new FileStream(TaskOptions.StoreDirectory + @"\CmdBarPosition.xml", FileMode.Open))
					{
						cmdBarPos = (CmdBarPosition)xmlSerializer.Deserialize(fs);
					}
					if (cmdBarPos != null)
					{
						commandBar.Left = cmdBarPos.left;
						commandBar.Top = cmdBarPos.top;
						commandBar.Position = cmdBarPos.position;
						commandBar.RowIndex = cmdBarPos.rowIndex;
						commandBar.Visible = cmdBarPos.visible;
					}
				}
				catch
				{
					// When the file is missing or unreadable, or a property is rejected, the bar
					// is left shown rather than hidden.
					commandBar.Visible = true;
				}
			}
			catch
			{
			}
		}
	}
}
