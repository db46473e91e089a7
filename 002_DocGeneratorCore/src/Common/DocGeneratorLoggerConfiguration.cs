/*
 * Supplies fixed logging settings: error level, including for the AutoMapper and NHibernate logs,
 * and a 1000 KB file size. The log file is `docgenerator-error.log` in a `Logs` folder under the
 * local data root.
 */
using System.IO;
using VALTEMEX.Core;

namespace DocGenerator.Core.Common
{
    public class DocGeneratorLoggerConfiguration : ILoggerConfiguration
    {
        private readonly IDsmUtilitiesWrapper _wrapper;

        public int FileSizeKb { get; } = 1000;

        public string Level { get; } = "ERROR";

        public DocGeneratorLoggerConfiguration(IDsmUtilitiesWrapper wrapper)
        {
            _wrapper = wrapper;
        }

        public string File
        {
            get
            {
                // The data root comes from the wrapper, which opens a service client on each
                // access. The path is therefore fetched again every time `File` is read.
                var path = Path.Combine(_wrapper.LocalDataRootPath, "Logs");
                return Path.Combine(path, "docgenerator-error.log");
            }
        }

        public string AutoMapperLevel
        {
            get { return "ERROR"; }
        }

        public string NhibernateLevel
        {
            get { return "ERROR"; }
        }
    }
}
