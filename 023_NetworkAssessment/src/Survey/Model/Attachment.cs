/*
 * Holds an uploaded file's identity, description, upload details and raw bytes as a data contract.
 * Contents stores whatever bytes are set, but its getter passes them through GetSizedContents. As
 * a result, callers and the serializer both receive a PNG scaled down to at most 384 pixels on its
 * longer side when the bytes decode as a larger image, and the stored bytes otherwise.
 * ExtensionData keeps members it doesn't recognise through a read-write round trip.
 */
using NetworkAssessment.Survey.Util;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace NetworkAssessment.Survey.Model
{
    [DataContract(Name = "Attachment", Namespace = "http://www.evlatro.com")]
    public class Attachment : IExtensibleDataObject
    {
        [DataMember]
        public String Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public String Description { get; set; }

        [DataMember]
        public String FilePath { get; set; }

        private byte[] contents;
        /// <summary>
        /// Serialization reads this property through its getter, so the data written out carries
        /// the resized image rather than the bytes passed to the setter.
        /// </summary>
        [DataMember]
        public byte[] Contents
        {
            get
            {
                return GetSizedContents();
            }
            set
            {
                contents = value;
            }
        }

        [DataMember]
        public DateTime LastModified { get; set; }
        [DataMember]
        public String UploadedBy { get; set; }


        /// <summary>
        /// Returns the stored bytes unchanged when both sides are at most 384 or when decoding
        /// throws. The exception is swallowed, so non-image bytes come back as given and null
        /// contents come back as null. Otherwise the image is re-encoded as PNG whatever its input
        /// format. Example: 800x600 takes the width branch, so height = 600 * 384/800 = 288 and the
        /// result is 384x288. 300x1000 takes the height branch, giving width 115.2, which
        /// Convert.ToInt32 rounds to 115.
        /// </summary>
        private byte[] GetSizedContents()
        {
            byte[] c = contents;
            try
            {
                double maxSize = 384d;
                MemoryStream m = new MemoryStream(contents);
                Image image = Image.FromStream(m);
                if (image.Width > maxSize)
                {
                    double scaledHeight = image.Height * (maxSize / image.Width);
                    Image scaledImage = OfficeApiUtil.resizeImage(image, new Size(Convert.ToInt32(maxSize), Convert.ToInt32(scaledHeight)));
                    MemoryStream n = new MemoryStream();
                    scaledImage.Save(n, ImageFormat.Png);
                    c = n.ToArray();
                }
                else if (image.Height > maxSize)
                {
                    double scaledWidth = image.Width * (maxSize / image.Height);
                    Image scaledImage = OfficeApiUtil.resizeImage(image, new Size(Convert.ToInt32(scaledWidth), Convert.ToInt32(maxSize)));
                    MemoryStream n = new MemoryStream();
                    scaledImage.Save(n, ImageFormat.Png);
                    c = n.ToArray();
                }
            }
            catch (Exception)
            {
            }
            return c;
        }

        #region IExtensibleDataObject Members

        private System.Runtime.Serialization.ExtensionDataObject extensionData_Value;
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionData_Value;
            }
            set
            {
                this.extensionData_Value = value;
            }
        }

        #endregion
    }
}
