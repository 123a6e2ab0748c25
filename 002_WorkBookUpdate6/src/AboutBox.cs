using System;
using System.Reflection;
using System.Windows.Forms;

namespace WorkBook.Update6 {
	public partial class AboutBox : Form {
		public AboutBox() {
			InitializeComponent();

			// Name and version come from the assembly, so they follow the project's build settings.
			Assembly assembly = Assembly.GetExecutingAssembly();
			string product = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;

			this.Text = string.Format("About {0}", product);
			this.labelProductName.Text = product;
			this.labelVersion.Text = string.Format("Version {0}", assembly.GetName().Version);
		}
	}
}
