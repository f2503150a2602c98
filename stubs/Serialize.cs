// Stand-in for the maker's CALLAREL_Operations.Serialize library, which cannot be had: the base of the
// property sets that are saved as XML and edited in the library's property dialogs.
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace Talrilia.CALLAREL_Operations.Serialize
{
    public class ObjectProperties : IDataErrorInfo
    {
        /// <summary>
        /// Why the properties are not valid, or null when they are; a subclass fills the check.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public virtual string Error
        {
            get { return null; }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get { return null; }
        }

        /// <summary>
        /// A copy made through XML serialization, to edit without touching this one.
        /// </summary>
        public ObjectProperties Clone()
        {
            XmlSerializer serializer = new XmlSerializer(GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.Serialize(stream, this);
                stream.Position = 0;
                return (ObjectProperties)serializer.Deserialize(stream);
            }
        }
    }
}
