/*
 * Exception for a receiver command that failed. It carries the kind of command, the command text
 * sent and the response received. Message picks a resource text by command kind, and ToString
 * joins the type name, Message, Command, Response and stack trace into two lines. A
 * ConfigurationCommand failure instead reports the text given to the base exception.
 */
using System;


using ALRINOR.SystemUtilities;
using ALRINOR.Zeno.SurveyDevices;

namespace ALRINOR.Zeno.GNSS
{
    public class NovatelDeviceException : AlrinorException
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Every kind must have a case in Message. A kind added here without one makes Message and
        /// ToString throw.
        /// </summary>
        public enum Commands
        {
            ConfigurationCommand,
            SetAntennaType,
            SetAntennaModel,
            SetPhaseCenterModel,
            SetChannelConfig,
            ConfigureSatSystem
        }

        private string m_strCommand;
        private string m_strResponse;
        private Commands m_eCommandType;

        /// <summary>
        /// Leaves command and response null. The command type defaults to ConfigurationCommand, the
        /// enum's zero value, so Message returns the base message.
        /// </summary>
        protected NovatelDeviceException()
        {

        }

        public NovatelDeviceException(Commands eCommandType, string strCommand, string strResponse)
        {
            m_strCommand = strCommand;
            m_strResponse = strResponse;
            m_eCommandType = eCommandType;
        }

        /// <summary>
        /// Passes an empty text and the inner exception to the base. With ConfigurationCommand that
        /// base text is what Message returns.
        /// </summary>
        public NovatelDeviceException(Commands eCommandType, string strCommand, string strResponse, Exception innerException) : base("", innerException)
        {
            m_strCommand = strCommand;
            m_strResponse = strResponse;
            m_eCommandType = eCommandType;
        }

        public Commands CommandType
        {
            get
            {
                return m_eCommandType;
            }
        }

        public string Command
        {
            get
            {
                return m_strCommand;
            }
        }

        public string Response
        {
            get
            {
                return m_strResponse;
            }
        }

        public override string Message
        {
            get
            {
                string strMsg = "";
                // Only the five Set/Configure kinds map to a resource text. ConfigurationCommand
                // uses the base message. Any other value throws here, and so does ToString, which
                // reads Message.
                switch (m_eCommandType)
                {
                    case Commands.ConfigurationCommand:
                        strMsg = base.Message;
                        break;
                    case Commands.SetAntennaType:
                        strMsg = ALRINOR.Zeno.SurveyDevices.Resource.MsgCouldNotSetAntennaType;
                        break;
                    case Commands.SetAntennaModel:
                        strMsg = ALRINOR.Zeno.SurveyDevices.Resource.MsgCouldNotSetAntennaModel;
                        break;
                    case Commands.SetPhaseCenterModel:
                        strMsg = ALRINOR.Zeno.SurveyDevices.Resource.MsgCouldNotSetPhaseCenterModel;
                        break;
                    case Commands.SetChannelConfig:
                        strMsg = ALRINOR.Zeno.SurveyDevices.Resource.MsgCouldNotSetChannelConfig;
                        break;
                    case Commands.ConfigureSatSystem:
                        strMsg = ALRINOR.Zeno.SurveyDevices.Resource.MsgCouldNotConfigureSatSystem;
                        break;
                    default:
                        throw new Exception("NovatelDeviceException command type unknown!");
                }
                return strMsg;
            }
        }

        /// <summary>
        /// The result is the full type name, then Message, Command and Response in quotes, a CRLF,
        /// and "Exception " with the stack trace. StackTrace is trimmed with no null check, so call
        /// this only on an exception that has been thrown.
        /// </summary>
        public override string ToString()
        {
            string strText;
            strText = String.Format("{0}: \"{1}\" Command: \"{2}\" Response: \"{3}\"\r\nException {4}", GetType().ToString(),
                                    Message, Command, Response, StackTrace.TrimStart(' '));
            return strText;
        }

    }
}
