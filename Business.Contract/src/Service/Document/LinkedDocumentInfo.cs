/*
 * Mutable description of a document to link: its name, optional file size, file format and content
 * stream.
 */
using Common.Contract;
using System.IO;

namespace Business.Contract.Service.Document
{
	public struct LinkedDocumentInfo
	{
		public string Name { get; set; }

		public long? FileSize { get; set; }

		public FileFormatType FileFormat { get; set; }

		public Stream DocumentStream { get; set; }
	}
}
