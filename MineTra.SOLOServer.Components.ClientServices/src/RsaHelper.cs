using System;
using System.IO;
using System.Collections;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Xsl;
using System.Net;
using System.Security.Cryptography.Xml;

namespace MineTra.SOLOServer.Components.ClientServices
{
    internal class RsaHelper
    {
        public enum ByteProcessingAction { EncryptData, DecryptData }

        public enum KeyStore { Machine = 1, User }

        public const int RSA_PKCS1v15_PADDINGSIZE  = 11;
        public const int RSA_PKCS1OAEP_PADDINGSIZE = 42;

        public const int RSA_DEFAULT_KEYLENGTH = 1024;

        protected RSACryptoServiceProvider m_rsa;
        protected bool m_useOaepPadding = true;
        protected KeyStore m_keyStore = KeyStore.Machine;

        /// <summary>
        /// Default constructor.
        /// RsaHelper uses Machine KeyStore by default.
        /// </summary>
        public RsaHelper()
        {
            m_rsa = GetNewProvider(RSA_DEFAULT_KEYLENGTH, m_keyStore);
        }

        /// <summary>
        /// Constructor that specifies the keystore.
        /// </summary>
        public RsaHelper(KeyStore keyStore)
        {
            m_keyStore = keyStore;
            m_rsa = GetNewProvider(RSA_DEFAULT_KEYLENGTH, m_keyStore);
        }

        /// <summary>
        /// Helper method to handle the use of KeyStores
        /// </summary>
        protected static RSACryptoServiceProvider GetNewProvider(int keyLength, KeyStore keyStore)
        {
            CspParameters cspParameters = new CspParameters();
            switch (keyStore)
            {
                case KeyStore.Machine:
                    cspParameters.Flags = CspProviderFlags.UseMachineKeyStore;
                    break;
                default:
                    break;
            }
            return new RSACryptoServiceProvider(keyLength, cspParameters);
        }

        /// <summary>
        /// Wraps the Clear method of the m_rsa object (clears keys from memory)
        /// </summary>
        public void Clear()
        {
            if (m_rsa != null)
            {
                m_rsa.Clear();
                m_rsa = null;
            }
        }

        /// <summary>
        /// Sets Padding to PKCS1 and OAEP
        /// </summary>
        public bool UseOaepPadding
        {
            set {m_useOaepPadding = value;}
            get {return m_useOaepPadding;}
        }

        /// <summary>
        /// Returns the XML string of the current public (and private) keys
        /// </summary>
        public string GetXmlKeyString(bool includePrivateData)
        {
            return m_rsa.ToXmlString(includePrivateData);
        }

        /// <summary>
        /// Given the XML string of a public or private key, instantiates the RSA object with the given key.
        /// </summary>
        public void SetKeysFromXml(string xml)
        {
            m_rsa.Clear();
            m_rsa = GetNewProvider(RSA_DEFAULT_KEYLENGTH, m_keyStore);
            m_rsa.FromXmlString(xml);
        }

        /// <summary>
        /// Returns the public and/or private keys in base64 encoded Cryptgraphic Service Provider format
        /// </summary>
        /// <returns>base64 string representing public and/or private keys</returns>
        public string GetCspBlob(bool includePrivateData)
        {
            return Convert.ToBase64String(m_rsa.ExportCspBlob(includePrivateData));
        }

        /// <summary>
        /// Given a base64 encoded Cryptographc Service Provider blob, import the public or private keys (overwrites any previously held keys in the instantiated object)
        /// </summary>
        public void SetKeysFromCspBlob(string blob)
        {
            byte[] key = Convert.FromBase64String(blob);
            m_rsa.Clear();
            m_rsa = GetNewProvider(RSA_DEFAULT_KEYLENGTH, m_keyStore);
            m_rsa.ImportCspBlob(key);
        }

        /// <summary>
        /// Generates an XML string of a public and/or private RSA key.  This method is static and does not need to be used with an instantiated object.
        /// </summary>
        /// <param name="keyLength">Length of key to generate (in bits)</param>
        /// <returns>Xml String representing public and private RSA keys</returns>
        public static string GenerateKey(int keyLength)
        {
            return GenerateKey(keyLength, true, KeyStore.Machine);
        }

        /// <summary>
        /// Generates an XML string of a public and/or private RSA key.
        /// </summary>
        public static string GenerateKey(int keyLength, bool includePrivateData, KeyStore keyStore)
        {
            RSACryptoServiceProvider tempRsa = GetNewProvider(keyLength, keyStore);
            string strRsa = tempRsa.ToXmlString(includePrivateData);
            tempRsa.Clear();
            tempRsa = null;
            return strRsa;
        }

        /// <summary>
        /// Encrypts a string using the instantiated RSA object.  Padding is controlled via UseOaepPadding property.
        /// </summary>
        /// <param name="value">string to be encrypted</param>
        /// <returns>base64 string of encrypted data</returns>
        public string Encrypt(string value)
        {
            // Convert the data to encrypt into a byte array
            RSACryptoServiceProvider RSA = m_rsa;
            byte[] btes = System.Text.Encoding.UTF8.GetBytes(value.ToCharArray());  

            byte[] encryptedBytes = ProcessBytes(RSA, btes, ByteProcessingAction.EncryptData);
 
            // Convert encrypted data into base64 string
            return Convert.ToBase64String(encryptedBytes);
        }

        /// <summary>
        /// Decrypts a string using the instantiated RSA object.  Padding is controlled via UseOaepPadding property.
        /// </summary>
        /// <param name="value">base64 string to be decrypted</param>
        /// <returns>Decrypted string</returns>
        public string Decrypt(string value)
        {
            RSACryptoServiceProvider RSA = m_rsa;
            byte[] btes = Convert.FromBase64String(value);
            byte[] decryptedBytes = ProcessBytes(RSA, btes, ByteProcessingAction.DecryptData);

            return System.Text.Encoding.UTF8.GetString(decryptedBytes);
        }

        /// <summary>
        /// Signs a string using the instantiated RSA object with the SHA1 hashing algorithm
        /// </summary>
        /// <param name="value">String to be signed</param>
        /// <returns>Base64 encoded signature</returns>
        public string Sign(string value) 
        {                                                    
            RSACryptoServiceProvider RSA = m_rsa;
            byte[] btes = System.Text.Encoding.UTF8.GetBytes(value.ToCharArray());            
            byte[] signedData = RSA.SignData(btes, new SHA1CryptoServiceProvider());
            return Convert.ToBase64String(signedData);
        }

        /// <summary>
        /// Verifies a digitally signed string using the instantiated RSA object
        /// </summary>
        /// <param name="value">String verified against signature</param>
        /// <param name="signature">Base64 encoded signature</param>
        public bool Verify(string value, string signature)
        {
            RSACryptoServiceProvider RSA = m_rsa;

            byte[] btes = System.Text.Encoding.UTF8.GetBytes(value.ToCharArray());
            byte[] signedData = Convert.FromBase64String(signature);

            return RSA.VerifyData(btes, new SHA1CryptoServiceProvider(), signedData);
        }

        public byte[] ProcessBytes(RSACryptoServiceProvider rsa, byte[] bytes, ByteProcessingAction action)
        {
            MemoryStream memoryStream = new MemoryStream();

            int keyLength = rsa.ExportParameters(false).Modulus.Length;
            int length = bytes.Length;

            int numSegments = 0;
            int totalByteCount = 0;

            // Determine maximum size of segment depending on padding and whether we encrypt or decrypt
            if (ByteProcessingAction.EncryptData == action)
            {
                int modulusLength = keyLength;
                // Encrypted data segment is max size of modulus
                keyLength = keyLength / 2;

                // Keep the segment within what the padding leaves of the modulus
                if (m_useOaepPadding && keyLength > modulusLength - RSA_PKCS1OAEP_PADDINGSIZE)
                {
                    keyLength = modulusLength - RSA_PKCS1OAEP_PADDINGSIZE;
                }
                else if (keyLength > modulusLength - RSA_PKCS1v15_PADDINGSIZE)
                {
                    keyLength = modulusLength - RSA_PKCS1v15_PADDINGSIZE;
                }
            }

            numSegments = (length / keyLength);
            if (length % keyLength != 0)
            {
                numSegments++;
            }

            for (int segment = 0; segment < numSegments; segment++)
            {
                // Determine data segment size based on data length and key size
                int segmentSize = keyLength;
                if (segment == numSegments - 1)
                {
                    segmentSize = length - segment * keyLength;
                }

                // copy current segment into its own byte[] for operation
                byte[] currentBytes = new byte[segmentSize];
                Array.Copy(bytes, (segment * keyLength), currentBytes, 0, segmentSize); 

                // Do actual processing here
                byte[] processedData;
                switch (action)
                {
                    case ByteProcessingAction.EncryptData:
                        processedData = rsa.Encrypt(currentBytes, m_useOaepPadding);                        
                        break;
                    case ByteProcessingAction.DecryptData:
                        processedData = rsa.Decrypt(currentBytes, m_useOaepPadding);                        
                        break;
                    default:
                        return null;                        
                }

                memoryStream.Write(processedData, 0, processedData.Length);
                totalByteCount += processedData.Length;
                currentBytes = null;
            }

            byte[] returnBytes = new byte[totalByteCount];
            memoryStream.Seek(0, SeekOrigin.Begin);
            memoryStream.Read(returnBytes, 0, totalByteCount);

            return returnBytes;
        }

        /// <summary>
        /// Canonicalizes an XML document using XMLdsig and resulting C14N transform
        /// </summary>
        /// <param name="xmlDoc">XML Document to be Canonicalized</param>
        /// <returns>XML String containing the Canonicalized form of the original XML document</returns>
        public string CanonicalizeXmlDsigCN14(XmlDocument xmlDoc)
        {
            // Initialize the XML resolver
            XmlUrlResolver xmlResolver = new XmlUrlResolver();
            xmlResolver.Credentials = CredentialCache.DefaultCredentials;

            // Initialize the canonicalization transform
            XmlDsigC14NTransform canonicalTransform = new XmlDsigC14NTransform(false);
            canonicalTransform.Resolver = xmlResolver;

            // Perform the canonicalization
            canonicalTransform.LoadInput(xmlDoc);

            // Capture the C14N output
            MemoryStream canonicalStream = (MemoryStream)canonicalTransform.GetOutput();
            return System.Text.Encoding.UTF8.GetString(canonicalStream.ToArray());
        }

        /// <summary>
        /// Signs an XML document in the given System.Security.Cryptography.Xml.SignedXml format
        /// </summary>
        /// <param name="xmlDoc">System.Xml.XmlDocument to be signed in the System.Security.Cryptography.Xml.SignedXml format</param>
        public void SignXmlDocument(ref XmlDocument xmlDoc)
        {
            string canonicalString = CanonicalizeXmlDsigCN14(xmlDoc);

            RSACryptoServiceProvider signingKey = m_rsa;

            // Create a reference pointing to this document in the canonicalized XML format
            Reference refToSign = new Reference();
            refToSign.Uri = "";
            refToSign.AddTransform(new XmlDsigC14NTransform());

            SignedXml signedXml = new SignedXml(xmlDoc);

            signedXml.SigningKey = signingKey;
            signedXml.AddReference(refToSign);
            signedXml.ComputeSignature();

            //Replace the signature value with one computed over the canonicalized XML string
            signedXml.Signature.SignatureValue = signingKey.SignData(System.Text.Encoding.UTF8.GetBytes(canonicalString.ToCharArray()), new SHA1CryptoServiceProvider());
            System.Xml.XmlElement xmlSig = signedXml.GetXml();
            xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(xmlSig, true));
            System.Xml.XmlNode signedInfoNode = xmlDoc.GetElementsByTagName("SignedInfo")[0];
            signedInfoNode.RemoveAll();
            signedInfoNode.ParentNode.RemoveChild(signedInfoNode);
        }

        /// <summary>
        /// Encrypts the requested element by tag name from an XMLDocument
        /// </summary>
        /// <param name="xmlDoc">Reference to an XmlDocument who has the element contents to be encrypted</param>
        /// <param name="elementTagName">String representing the element to encrypt</param>
        public void EncryptXmlElementByTagName(ref XmlDocument xmlDoc, string elementTagName)
        {
            RSACryptoServiceProvider RSA = m_rsa;
            System.Xml.XmlElement elementToEncrypt = xmlDoc.GetElementsByTagName(elementTagName)[0] as XmlElement;
            //Encrypt the element contents (inner xml)
            byte[] encryptedBytes = ProcessBytes(RSA, System.Text.Encoding.UTF8.GetBytes(elementToEncrypt.InnerXml.ToCharArray()), RsaHelper.ByteProcessingAction.EncryptData);

            EncryptedData ed = new EncryptedData();
            ed.Type = EncryptedXml.XmlEncElementContentUrl;
            ed.Id = elementTagName;
            ed.CipherData.CipherValue = encryptedBytes;

            // Only the contents are replaced, so the element keeps its attributes and namespace
            EncryptedXml.ReplaceElement(elementToEncrypt, ed, true);
        }

        /// <summary>
        /// Decrypts the <EncryptedData> ciphertext in an XMLDocument into the corrsponding contents within the element
        /// </summary>
        /// <param name="xmlDoc">Reference to an XmlDocument who has <EncryptedData> ciphertext to be decrypted</param>
        public void DecryptXmlDocument(ref XmlDocument xmlDoc)
        {
            DecryptXmlDocument(ref xmlDoc, true);
        }

        public void DecryptXmlDocument(ref XmlDocument xmlDoc, bool recursive)
        {
            while (true)
            {
                ArrayList encryptedDataNodes = new ArrayList();
                if (recursive)
                {
                    XmlNodeList searchList = xmlDoc.GetElementsByTagName("EncryptedData");
                    for (int loop = 0; loop < searchList.Count; loop++)
                    {
                        encryptedDataNodes.Add(searchList[loop]);
                    }
                }
                else
                {
                    for (int loop = 0; loop < xmlDoc.DocumentElement.ChildNodes.Count; loop++)
                    {
                        if ("EncryptedData" == xmlDoc.DocumentElement.ChildNodes[loop].Name)
                        {
                            encryptedDataNodes.Add(xmlDoc.DocumentElement.ChildNodes[loop]);
                            break;
                        }
                    }
                }

                // no more found, so we can stop parsing
                if (encryptedDataNodes.Count < 1)
                {
                    return;
                }

                XmlNode encryptedData = (XmlNode)encryptedDataNodes[0];

                // Extract the id attribute from the <EncryptedData> element
                string id = encryptedData.Attributes["Id"].Value;
                XmlNode cipherValue = encryptedData.ChildNodes[0].ChildNodes[0];

                // Encrypted contents go back into the element that holds them
                if (EncryptedXml.XmlEncElementContentUrl == ((XmlElement)encryptedData).GetAttribute("Type"))
                {
                    encryptedData.ParentNode.InnerXml = Decrypt(cipherValue.InnerXml);
                    continue;
                }

                // Create a new node of name id from the node name <EncryptedData>
                XmlNode newNode = xmlDoc.CreateElement(id);

                // Decode the ciphertext data from cipherValue into innerXml and set new node with it
                newNode.InnerXml = Decrypt(cipherValue.InnerXml);

                // Replace the <EncryptedData> node on the current xmlDoc with the new node
                encryptedData.ParentNode.ReplaceChild(newNode, encryptedData);
            }
        }

        /// <summary>
        /// Verifies a System.Xml.XmlDocument signed in the System.Security.Cryptography.Xml.SignedXml format
        /// </summary>
        /// <param name="xmlDoc">XmlDocument in which the Signature is to be validated</param>
        /// <returns>true if the signature is valid, false otherwise</returns>
        public bool VerifyXmlDocument(XmlDocument xmlDoc)
        {
            SignedXml signedXml = new SignedXml(xmlDoc);

            XmlNode signatureNode = null;
            for (int loop = 0; loop < xmlDoc.DocumentElement.ChildNodes.Count; loop++)
            {
                if ("Signature" == xmlDoc.DocumentElement.ChildNodes[loop].Name)
                {
                    signatureNode = xmlDoc.DocumentElement.ChildNodes[loop];
                    break;
                }
            }

            if (null == signatureNode)
            {
                return false;
            }

            XmlNode signatureValueNode = signatureNode.ChildNodes[0];

            if (null == signatureValueNode)
            {
                return false;
            }

            // remove the signature from the xml document so we can canonicalize it
            xmlDoc.DocumentElement.RemoveChild(signatureNode);

            return Verify(CanonicalizeXmlDsigCN14(xmlDoc), signatureValueNode.InnerText);
      	}
               
    }
}
