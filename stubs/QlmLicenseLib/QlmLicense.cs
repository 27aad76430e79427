// Stands in for the commercial licensing library QlmLicenseLib and its licence server: the server always refuses, no stored key is valid, no key is made.
using System;
using System.Xml;

namespace QlmLicenseLib
{
    /// <summary>
    /// What the licence server says about a licence.
    /// </summary>
    public interface ILicenseInfo
    {
        string ComputerKey { get; }
        string FullName { get; }
        string Email { get; }
        int LicenseType { get; }
        bool Trial { get; }
    }

    public class LicenseInfo : ILicenseInfo
    {
        public string ComputerKey { get; set; } = string.Empty;
        public string FullName { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public int LicenseType { get; set; }
        public bool Trial { get; set; }
    }

    /// <summary>
    /// The licence of this computer: its stored keys, their validation, and the calls to the
    /// licence server. The server here answers without any network and always refuses.
    /// </summary>
    public class QlmLicense
    {
        // The keys are kept in memory only; nothing stores a key that the server gave.
        static string storedActivationKey = string.Empty;
        static string storedComputerKey = string.Empty;

        /// <summary>
        /// The licence server's address (the program sets it from its configuration).
        /// </summary>
        public string DefaultWebServiceUrl { get; set; } = "http://127.0.0.1:8732/LicenseService/";

        public void ReadKeys(ref string activationKey, ref string computerKey)
        {
            activationKey = storedActivationKey;
            computerKey = storedComputerKey;
        }

        public void StoreKeys(string activationKey, string computerKey)
        {
            storedActivationKey = activationKey;
            storedComputerKey = computerKey;
        }

        public void DeleteKeys()
        {
            storedActivationKey = string.Empty;
            storedComputerKey = string.Empty;
        }

        /// <summary>
        /// Validates a computer key on this computer. No key is valid.
        /// </summary>
        public bool ValidateLicense(string computerKey, string computerID, ref ILicenseInfo licenseInfo, ref string errorMessage)
        {
            errorMessage = string.IsNullOrEmpty(computerKey) ? "No licence key is stored on this computer." : "The stored licence key is not valid on this computer.";
            return false;
        }

        /// <summary>
        /// Asks the licence server to activate a key on a computer; the answer goes to response.
        /// </summary>
        public void ActivateLicense(string webServiceUrl, string activationKey, string computerID, ref string response)
        {
            response = Refusal(webServiceUrl, "The activation key " + activationKey + " is not valid: the licence server refused the activation.");
        }

        /// <summary>
        /// Asks the licence server to release a key from a computer; the answer goes to response.
        /// </summary>
        public void ReleaseLicense(string webServiceUrl, string activationKey, string computerID, ref string response)
        {
            response = Refusal(webServiceUrl, "The licence server refused to release the licence: no licence is activated on computer " + computerID + ".");
        }

        /// <summary>
        /// Reads a server answer: true when it accepted, with its message in errorMessage.
        /// </summary>
        public bool ParseResults(string response, ref ILicenseInfo licenseInfo, ref string errorMessage)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(response);
                errorMessage = document.DocumentElement.GetAttribute("message");
                return document.DocumentElement.GetAttribute("status") == "ok";
            }
            catch (XmlException)
            {
                errorMessage = "The licence server gave no answer.";
                return false;
            }
        }

        static string Refusal(string webServiceUrl, string message)
        {
            XmlDocument document = new XmlDocument();
            XmlElement result = document.CreateElement("result");
            result.SetAttribute("server", webServiceUrl);
            result.SetAttribute("status", "refused");
            result.SetAttribute("message", message);
            document.AppendChild(result);
            return document.OuterXml;
        }
    }
}
