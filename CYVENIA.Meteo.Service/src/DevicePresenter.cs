/*
 * Base for a device wrapper that listens to a communication link and owns a DataRecorder whose
 * path comes from the link and the device name. Subclasses parse packets in PacketReceived and
 * supply storm criteria. The base class saves and loads these criteria in XML, edits them through
 * a dialog and applies them to values. The viewer methods start external programs on the
 * recorder's path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CYVENIA.Communication;


namespace CYVENIA.Meteo.Service
{
	public abstract class DevicePresenter
	{
        protected Descriptor descriptor;
        protected ILink iLink;
        protected DataRecorder recorder;

        protected string name;
        protected string text;

        public string Name
        {
            get { return name; }
            set { SetName(value); }
        }

        public string Text
        {
            get { return text; }
        }

        public string Path
        {
            get { return recorder.Path; }
        }
        
        //Contructor
        public DevicePresenter(string name, ILink iLink, Descriptor descriptor)
        {
            // descriptor must be assigned before SetName, which reads it; the handler attached
            // here is removed in Close.
            this.descriptor = descriptor;
            this.iLink = iLink;
            this.iLink.PacketReceived += new EventHandler<ReceiveEventArgs>(PacketReceived);
            SetName(name);
        }

		 /// <summary>
		 /// Returns null when no criteria are set; otherwise it returns whatever Criteria.Apply
		 /// gives.
		 /// </summary>
		 public double? ApplyStormCriteria(double value, bool up)
		{
			if (Criteria == null)
				return null;
			
			return Criteria.Apply(value, up);
		}

		protected abstract void PacketReceived(object sender, ReceiveEventArgs e);

		protected abstract H24StormsCriteria Criteria
		{
			get;
			set;
		}

		public virtual XmlElement FillXmlElement(XmlElement xmlElement)
		{
			// Adds a Criteria child only when criteria exist; LoadFromElement reads the same child
			// name back.
			if (xmlElement != null && Criteria != null)
				xmlElement.AppendChild(Criteria.FillXmlElement(xmlElement.OwnerDocument.CreateElement("Criteria")));
			return xmlElement;
		}

        public virtual void LoadFromElement(XmlElement xmlElement)
        {
            if (xmlElement != null)
            {
                // A missing Criteria child leaves the current criteria unchanged.
                XmlElement e = (XmlElement)xmlElement.SelectSingleNode("Criteria");
                if (e != null)
                    Criteria = new H24StormsCriteria(e);
            }
        }

        public void Close()
        {
            if (iLink != null)
                iLink.PacketReceived -= new EventHandler<ReceiveEventArgs>(PacketReceived);
        }

        public void RunChartViewer(string parameter)
        {
            // The path and the parameter are each quoted so spaces survive; RunUniChartViewer
            // passes its parameter unquoted.
            string arg = String.Format("\"{0}\" \"{1}\" ", recorder.Path, parameter);
            Process.Start("CYVENIA.Chart.exe", arg);
        }

        public void RunChartViewer(string parameter1, string parameter2, string parameter3, string parameter4)
        {
            string arg = String.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\" \"{4}\" ", recorder.Path, parameter1, parameter2, parameter3, parameter4);
            Process.Start("CYVENIA.Chart.exe", arg);
        }

        public void RunUniChartViewer(string parameter)
        {
            string arg = String.Format("\"{0}\" {1}", recorder.Path, parameter);
            Process.Start("CYVENIA.UniChart.exe", arg);
        }

        public void RunReportViewer()
        {
            string arg = String.Format("\"{0}\"", recorder.Path);
            Process.Start("CYVENIA.Report.exe", arg);
        }

        public void SuperReportViewer()
        {
            string arg = String.Format("\"{0}\"", recorder.Path);
            Process.Start("UniReport.exe", arg);
        }

        public void RunCriteriaDialog()
		{
			if (Criteria != null)
			{
				StormsCriteriaDialog dialog = new StormsCriteriaDialog(Criteria);
				dialog.Text = Text;
				// Criteria is replaced only when the user confirms with OK; the dialog is disposed
				// in either case.
				if (dialog.ShowDialog() == DialogResult.OK)
					Criteria = dialog.Criteria;
				dialog.Dispose();
			}
		}

		protected void SetName(string name)
		{
            // A null or empty name falls back to the descriptor's label.
            if (name == null || name.Length <= 0)
                name = descriptor.Label;
            
            string ls_text_device = descriptor.ToString(name);

            // Colons are stripped from the folder name, which is placed under DATA; the first call
            // creates the recorder, and later calls rename it.
            string ls_path = string.Format("{0} - {1}", iLink, ls_text_device).Replace(":", "");
            ls_path = System.IO.Path.Combine("DATA", ls_path);

            if (recorder == null)
                recorder = new DataRecorder(ls_path);
            else
                recorder.Rename(ls_path);


            this.name = name;
			 text = ls_text_device;
        }
	}
}
