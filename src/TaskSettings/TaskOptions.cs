using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using XlDiffTypes.TaskSettings;

namespace XlDiffLib.TaskSettings
{
    /// <summary>
    /// Everything the compare wizard asks for, kept between runs as TaskOptions.xml in
    /// StoreDirectory. The wizard pages bind to the public properties.
    /// </summary>
    [Serializable()]
    public class TaskOptions
    {
        private DiffRange leftRange = new DiffRange();
        private DiffRange rightRange = new DiffRange();
        private AlignOptions alOptions = new AlignOptions();
        private AlignPairs alPairs = new AlignPairs();
        private MatchOptions matchOpt = new MatchOptions();
        private ReportOptions reportOpt = new ReportOptions();

        public DiffRange LeftRange
        {
            get { return leftRange; }
            set { leftRange = value; }
        }

        public DiffRange RightRange
        {
            get { return rightRange; }
            set { rightRange = value; }
        }

        public AlignOptions AlOptions
        {
            get { return alOptions; }
            set { alOptions = value; }
        }

        public AlignPairs AlPairs
        {
            get { return alPairs; }
            set { alPairs = value; }
        }

        public MatchOptions MatchOpt
        {
            get { return matchOpt; }
            set { matchOpt = value; }
        }

        public ReportOptions ReportOpt
        {
            get { return reportOpt; }
            set { reportOpt = value; }
        }

        /// <summary>
        /// The folder of all files the product keeps for the user.
        /// </summary>
        public static string StoreDirectory
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                    "\\PelriRia Ltd\\Compare Spreadsheets for Excel";
            }
        }

        private static string StoreFile
        {
            get { return StoreDirectory + "\\TaskOptions.xml"; }
        }

        /// <summary>
        /// The saved options; the defaults when there is no file or it cannot be read.
        /// </summary>
        public static TaskOptions Load()
        {
            try
            {
                XmlSerializer xml = new XmlSerializer(typeof(TaskOptions));
                using (FileStream stream = new FileStream(StoreFile, FileMode.Open))
                {
                    return (TaskOptions)xml.Deserialize(stream);
                }
            }
            catch
            {
                return new TaskOptions();
            }
        }

        public void Save()
        {
            XmlSerializer xml = new XmlSerializer(typeof(TaskOptions));
            Directory.CreateDirectory(StoreDirectory);
            using (FileStream stream = new FileStream(StoreFile, FileMode.Create))
            {
                xml.Serialize(stream, this);
            }
        }

        /// <summary>
        /// Changes whenever the saved key pairs may no longer fit: another workbook, sheet or
        /// range on either side, or another align target.
        /// </summary>
        public int GetAlignPairsSignature()
        {
            StringBuilder text = new StringBuilder();
            foreach (DiffRange range in new DiffRange[] { leftRange, rightRange })
            {
                text.Append(range.Workbook).Append('|').Append(range.Sheet).Append('|').Append(range.Range).Append('|');
            }
            text.Append(alOptions.Target);

            int[] chars = new int[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                chars[i] = text[i];
            }
            return Hash.CRC32.GetHash(chars);
        }
    }
}
