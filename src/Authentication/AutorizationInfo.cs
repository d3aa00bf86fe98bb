/*
 * Holds a user name and password as a bindable object that raises PropertyChanged only when a
 * value actually changes. It also converts instances to and from XML text with XmlSerializer.
 * Serialize writes into a memory stream and reads it back as a string, while DeSerialize writes
 * the string into a memory stream and parses it. Both show any exception in a message box instead
 * of throwing, so callers get an empty string or null on failure.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using MilaTro.Engine.PrileNor.Services;
using System.ComponentModel;

namespace MilaTro.Engine.PrileNor.Services.Authentication
{
    /// <summary>
    /// Класс информации об аккаунте пользователя
    /// </summary>
    [XmlRoot("AuthorizationInfo")]
    public class AutorizationInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Событие, которое возникает при изменении информации об аккаунте пользователя
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private string _User;
        /// <summary>
        /// With a null default, a null User is left out of the XML and reads back as null.
        /// </summary>
        [DefaultValue(default(string))]
        public string User
        {
            get { return _User; }
            // String.Equals compares ordinally and treats two nulls as equal, so assigning the
            // current value raises no event.
            set { if (!String.Equals(_User, value)) { _User = value; NotifyPropertyChanged("User"); } }
        }
        private string _Password;
        [DefaultValue(default(string))]
        public string Password
        {
            get { return _Password; }
            set { if (!String.Equals(_Password, value)) { _Password = value; NotifyPropertyChanged("Password"); } }
        }

        /// <summary>
        /// Raises the event for one property name; with no subscribers it does nothing.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises one event per name, in the order given; a call with a single string binds to the
        /// other overload instead.
        /// </summary>
        protected void NotifyPropertyChanged(params String[] propertyNames)
        {
            if (PropertyChanged != null)
            {
                for (int i = 0; i < propertyNames.Length; i++)
                {
                    String propertyName = propertyNames[i];
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public AutorizationInfo()
        {
        }

        /// <summary>
        /// Сериализация класса в XML-строку
        /// </summary>
        /// <param name="a">Класс для сериализации</param>
        /// <returns>XML-строка</returns>
        public static String Serialize(AutorizationInfo a)
        {
            // Declared outside the try so that finally can dispose it even when serialization
            // throws part way through.
            MemoryStream stream = null;
            String result = String.Empty;
            try
            {
                // This constructor reuses the serializer it generated for the type; XmlRoot makes
                // the root element "AuthorizationInfo", not the class name.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(AutorizationInfo));
                stream = new MemoryStream(500);
                xmlSerializer.Serialize(stream, a);
                stream.Flush();
                // Rewinds so that the reader starts at the first byte written rather than at the
                // end.
                stream.Seek(0L, SeekOrigin.Begin);
                // Disposing the reader also closes the memory stream, so the later Close and
                // Dispose calls only repeat that.
                using (StreamReader reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                    reader.Close();
                }
                stream.Close();
            }
            catch (System.Exception exc)
            {
                // The result then stays String.Empty.
                MessageBox.Show(exc.Message, AppConfig.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                if (stream != null) stream.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Десериализация XML-строки в класс
        /// </summary>
        /// <param name="xml">XML-строка</param>
        /// <returns>Класс</returns>
        public static AutorizationInfo DeSerialize(String xml)
        {
            MemoryStream stream = null;
            AutorizationInfo result = null;
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(AutorizationInfo));
                stream = new MemoryStream(500);
                Object o = null;
                // The XML text goes into the stream and is rewound before parsing; disposing the
                // writer afterwards also closes the stream.
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.Write(xml);
                    writer.Flush();
                    stream.Seek(0L, SeekOrigin.Begin);
                    o = xmlSerializer.Deserialize(stream);
                    writer.Close();
                }
                stream.Close();
                if (o != null)
                    result = o as AutorizationInfo;
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(exc.Message, AppConfig.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Malformed XML, or a root element other than AuthorizationInfo, ends up here and
                // produces null.
                result = null;
            }
            finally
            {
                if (stream != null) stream.Dispose();
            }
            return result;
        }
    }
}
