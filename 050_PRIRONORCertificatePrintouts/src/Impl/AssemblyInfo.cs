using System;
using System.IO;
using System.Reflection;

namespace PRIRONOR.CertificatePrintouts.Impl
{
	public class AssemblyInfo
	{
		public AssemblyInfo(System.Version version, Assembly actualAssembly, string fileName, string folder)
		{
			this.Version = version;
			this.ActualAssembly = actualAssembly;
			this.FileName = fileName;
			this.Folder = folder;
		}

		public AssemblyInfo(Assembly actualAssembly, string filePath)
		{
			if(actualAssembly == null)
			{
				throw new ArgumentNullException("actualAssembly");
			}

			this.ActualAssembly = actualAssembly;
			this.Version = this.ActualAssembly.GetName().Version;
			this.FileName = Path.GetFileName(filePath);
			this.Folder = Path.GetDirectoryName(filePath);
		}

		public System.Version Version
		{
			get; private set;
		}

		public Assembly ActualAssembly
		{
			get; private set;
		}

		public string FileName
		{
			get; private set;
		}

		public string Folder
		{
			get; private set;
		}
	}
}
