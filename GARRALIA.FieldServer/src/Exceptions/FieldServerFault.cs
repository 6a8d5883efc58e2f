/*
 * Carries exception data to the client in two forms: as a WCF data contract, and as a SOAP detail
 * element built and read by hand. SerializeSoapDetailXml writes Message, ExceptionType, StackTrace
 * and an optional InnerExceptionMessages list under a detail element. DeserializeSoapDetailXml and
 * FromSoapDetailXml read that same layout back. The constructors fill StackTrace from the current
 * call stack and flatten an inner-exception chain into plain strings.
 */
#region Using Directives

using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Services.Protocols;
using System.Xml;
using System.Collections.Generic;

#endregion

namespace GARRALIA.FieldServer.Exceptions
{
    /// <summary>
    /// Data structure for passing exception data to the client.
    /// </summary>
    [DataContract]
    public class FieldServerFault
    {
        #region Public Static Methods

        /// <summary>
        /// Builds a default fault and then overwrites only the fields found in the node. Absent
        /// elements keep the constructor's values, so StackTrace holds the local stack when the XML
        /// has none.
        /// </summary>
        public static FieldServerFault FromSoapDetailXml(XmlNode data)
        {
            var fault = new FieldServerFault();
            fault.DeserializeSoapDetailXml(data);
            return fault;
        }

        #endregion

        #region Public Fields

        /// <summary>
        /// Exception message.
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Exception type.
        /// </summary>
        [DataMember]
        public string ExceptionType { get; set; }

        /// <summary>
        /// Stacktrace of the exception.
        /// </summary>
        [DataMember]
        public string StackTrace { get; set; }

        /// <summary>
        /// List of messages of exception inner exceptions.
        /// </summary>
        [DataMember]
        public string[] InnerExceptionMessages { get; set; }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Default fault constructor.
        /// </summary>
        public FieldServerFault()
        {
            // Environment.StackTrace is the stack of the thread building the fault, not the stack
            // of any exception being reported.
            StackTrace = Environment.StackTrace;
        }

        /// <summary>
        /// Fault constructor providing exception message.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public FieldServerFault(string message)
        {
            Message = message;
            StackTrace = Environment.StackTrace;
        }

        /// <summary>
        /// Fault constructor providing exception message and inner exception.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        public FieldServerFault(string message, Exception inner)
            : this(message)
        {
            // Walks the InnerException chain from the outermost exception inward. For example,
            // inner A wrapping B wrapping C yields [A.Message, B.Message, C.Message]. A null inner
            // gives an empty array, not null.
            List<string> InnerMessages = new List<string>();
            Exception currException = inner;
            while (currException != null)
            {
                InnerMessages.Add(currException.Message);
                currException = currException.InnerException;
            }
            InnerExceptionMessages = InnerMessages.ToArray();
        }

        #endregion

        #region Public Methods

        public XmlNode SerializeSoapDetailXml(XmlDocument document)
        {
            // The element takes its local name and namespace from SoapException.DetailElementName,
            // with "detail" as its prefix.
            var detail = document.CreateElement("detail", SoapException.DetailElementName.Name,
                SoapException.DetailElementName.Namespace);

            var messageNode = document.CreateElement("Message");
            detail.AppendChild(messageNode);
            // Child elements are created without a namespace, and DeserializeSoapDetailXml matches
            // them by Name alone.
            messageNode.InnerText = Message;

            var typeNode = document.CreateElement("ExceptionType");
            detail.AppendChild(typeNode);
            typeNode.InnerText = ExceptionType;

            var stackNode = document.CreateElement("StackTrace");
            detail.AppendChild(stackNode);
            stackNode.InnerText = StackTrace;

            // The list element is written only when there is at least one message, so a null array
            // and an empty array both produce no InnerExceptionMessages node.
            if (InnerExceptionMessages != null && InnerExceptionMessages.Count() > 0)
            {
                var innerNode = document.CreateElement("InnerExceptionMessages");
                detail.AppendChild(innerNode);

                foreach (var message in InnerExceptionMessages)
                {
                    var itemNode = document.CreateElement("Message");
                    innerNode.AppendChild(itemNode);
                    itemNode.InnerText = message;
                }
            }

            return detail;
        }

        /// <summary>
        /// Reads only direct child elements and ignores text, comments and unknown names. A
        /// repeated element overwrites the earlier value, so the last one wins.
        /// </summary>
        public void DeserializeSoapDetailXml(XmlNode fieldServerFaultNode)
        {
            foreach(var child in fieldServerFaultNode.ChildNodes)
            {
                if (child is XmlElement)
                {
                    switch ((child as XmlElement).Name)
                    {
                        case "Message":
                            Message = (child as XmlElement).InnerText;
                            break;
                        case "ExceptionType":
                            ExceptionType = (child as XmlElement).InnerText;
                            break;
                        case "StackTrace":
                            StackTrace = (child as XmlElement).InnerText;
                            break;
                        case "InnerExceptionMessages":
                            // Only Message children are kept, in document order, so a list written
                            // by SerializeSoapDetailXml round-trips in the same order.
                            var innerExceptions = new List<string>();
                            foreach (var innerExceptionNode in (child as XmlElement).ChildNodes)
                            {
                                if (innerExceptionNode is XmlElement && (innerExceptionNode as XmlElement).Name == "Message")
                                {
                                    innerExceptions.Add((innerExceptionNode as XmlElement).InnerText);
                                }
                            }
                            InnerExceptionMessages = innerExceptions.ToArray();
                            break;
                    }
                }
            }
        }

        #endregion
    }
}
