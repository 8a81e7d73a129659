// Stands in for the EdXML 1.0.2 library (EdXML102.EdXml102): the message that the exchange with
// other agencies carries. It writes its header and attachments to one XML document (ToFile) and
// reads such a document back (Load).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace EdXML102
{
    [XmlRoot("edXML")]
    public class EdXml102 : IDisposable
    {
        public Header.From From { get; set; }
        public Header.To[] ToList { get; set; }
        public Header.Code Code { get; set; }
        public Header.Promulgation Promulgation { get; set; }
        public Header.Document Document { get; set; }
        public Header.Subject Subject { get; set; }
        public Header.Content Content { get; set; }
        public Header.SignerInfo SignerInfo { get; set; }
        public Header.DueDate DueDate { get; set; }
        public Header.ToPlaces ToPlaces { get; set; }
        public Header.OtherInfo OtherInfo { get; set; }
        public int SteeringType { get; set; }
        public Header.Bussiness Bussiness { get; set; }
        public Header.TraceHeaderList TraceHeaderList { get; set; }
        public Header.ReplacementInfoList ReplacementInfoList { get; set; }
        public List<Header.ResponseFor> ResponseFor { get; set; }
        public Header.DocumentId DocumentId { get; set; }

        [XmlArray("AttachmentEncoded"), XmlArrayItem("Attachment")]
        public Attachment.FileAttach[] FileAttachList { get; set; }

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(EdXml102));

        public void ToFile(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(fs, this);
            }
        }

        public static EdXml102 Load(Stream stream)
        {
            return (EdXml102)serializer.Deserialize(stream);
        }

        public void Dispose()
        {
            if (FileAttachList == null) return;
            foreach (Attachment.FileAttach file in FileAttachList)
            {
                if (file != null && file.FileStream != null) file.FileStream.Dispose();
            }
        }
    }
}

namespace EdXML102.Attachment
{
    public class FileAttach
    {
        [XmlAttribute]
        public string ContentId { get; set; }
        [XmlAttribute]
        public string ContentType { get; set; }
        [XmlAttribute]
        public string FileName { get; set; }
        [XmlAttribute]
        public string OriginalName { get; set; }

        [XmlIgnore]
        public Stream FileStream { get; set; }

        // The file's bytes, base64 in the document.
        [XmlText]
        public byte[] Data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                FileStream.Position = 0;
                FileStream.CopyTo(ms);
                return ms.ToArray();
            }
            set { FileStream = new MemoryStream(value); }
        }
    }
}
