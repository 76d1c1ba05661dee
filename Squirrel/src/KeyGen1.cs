using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Squirrel
{
    /// <summary>
    /// Class for software activation key generators v.1
    /// </summary>
    internal class KeyGen1
    {
        private static KeyGen1 _instance;

        /// <summary>
        /// Protected constructor
        /// </summary>
        protected KeyGen1() 
        {
            _instance = null;
        }

        /// <summary>
        /// Gets an instance
        /// </summary>
        /// <returns></returns>
        public static KeyGen1 Create()
        {
            // Every call after the first returns the same cached instance.
            if (_instance == null)
            {
                _instance = new KeyGen1();
            }
            return _instance;
        }

        /// <summary>
        /// Makes a key for the input data.
        /// <param name="projName">in Unicode</param>
        /// <param name="userName">in Unicode</param>
        /// <param name="licType"> 0 - trial</param>
        /// <param name="p"> seed for random generator</param>
        ///</summary>
        public string GetCode(string projName, string userName, byte licType, UInt16 p)
        {
            // Trimming here and in CheckCode means surrounding whitespace never changes the key.
            // Both methods must trim the same way, or valid keys stop matching.
            if(userName != null) userName = userName.Trim();
            if(projName != null) projName = projName.Trim();

            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(projName))
            {
                throw new Exception("Parameters 'userName' and 'projName' must not be empty");
            }

            // temp values
            byte b = (byte)(p & 0xff);
            byte c = (byte)((p & 0xff00) >> 0x08);

            // Both arrays are 16 bytes so they line up with the 16-byte MD5 digests in xorArr. The
            // low seed byte sits at index 0, licType at index 12 and the high seed byte at index 1
            // of pBytes.
            byte[] codeBytes = { (byte)b, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, licType, 0x00, 0x00, 0x00 };
            byte[] pBytes = { 0x00, (byte)c, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            byte[] pnBytes = MD5_ComputeHash(projName);
            byte[] uBytes = MD5_ComputeHash(userName);

            // The hash chain runs user, seed high byte, then project. CheckCode recomputes the
            // same chain, so reordering these steps invalidates every issued key.
            byte[] ms = MD5_ComputeHash(xorArr(uBytes, codeBytes));
            ms = MD5_ComputeHash(xorArr(ms, pBytes));
            ms = MD5_ComputeHash(xorArr(ms, pnBytes));
            // Folds the 16-byte digest to 8 bytes, which print as 16 hex digits.
            ms = arr16toarr8(ms);

            //print to string
            string strKey = "";
            int nL = ms.Length;
            // X2 gives two uppercase hex digits per byte.
            for (int i = 0; i < nL; i++) strKey += ms[i].ToString("X2");

            // make string for output
            strKey = makeCodeString(strKey, b, c, licType);

            return strKey;
        }

        /// <summary>
        /// Turns the 16 hash digits into a 24-character key of the form XXXX-XXXX-XXXX-XXXX-XXXX.
        /// Two hash digits are replaced by licType digits and the seed digits are inserted, so the
        /// key carries what CheckCode needs to rebuild it.
        /// </summary>
        private string makeCodeString(string strCode, byte byteP1, byte byteP2, byte byteLicType)
        {
            string zeroFirst = byteP1.ToString("X2")[0] + "";
            string zeroSecond = byteP1.ToString("X2")[1] + "";
            string oneFirst = byteP2.ToString("X2")[0] + "";
            string oneSecond = byteP2.ToString("X2")[1] + "";
            string licTypeFirst = byteLicType.ToString("X2")[0] + "";
            string licTypeSecond = byteLicType.ToString("X2")[1] + "";

            string s = strCode;
            // Each index assumes all earlier edits. Changing one shifts every later position and
            // the reads in CheckCode.
            s = s.Insert(1, zeroFirst);
            s = s.Remove(3, 1);
            s = s.Insert(3, licTypeFirst);
            s = s.Insert(6, zeroSecond);
            s = s.Insert(10, oneFirst);
            s = s.Insert(15, oneSecond);
            s = s.Remove(17, 1);
            s = s.Insert(17, licTypeSecond);

            // numbers of characters for placing
            s = s.Insert(4, "-");
            s = s.Insert(9, "-");
            s = s.Insert(14, "-");
            s = s.Insert(19, "-");
            return s;
        }

        /// <summary>
        /// Makes a key for the input data.
        /// the seed is random.
        /// </summary>
        /// <param name="projName">in Unicode</param>
        /// <param name="userName">in Unicode</param>
        public string GetCode(string projName, string userName, byte licType)
        {
            // The upper bound of Next is exclusive, so the seed covers 0 to 0xFFFF.
            return GetCode(projName, userName, licType, (UInt16)new Random().Next(0x0, 0x10000));
        }

        /// <summary>
        /// Makes a key for the input data.
        /// licence type is trial by default.
        /// </summary>
        /// <param name="projName">in Unicode</param>
        /// <param name="userName">in Unicode</param>
        public string GetCode(string projName, string userName)
        {
            // Uses licType 0, the trial type.
            return GetCode(projName, userName, ((byte)0), (UInt16)new Random().Next(0x0, 0x10000));
        }

        /// <summary>
        /// Returns results of checkcode
        /// IsCodeCorrect - true if the key is correct
        /// Licencetype - type of correct already licence.
        /// </summary>
        /// <param name="projName">in Unicode</param>
        /// <param name="userName">in Unicode</param>
        /// <param name="code"></param>         
        public CheckCodeResult CheckCode(string projName, string userName, string code)
        {
            if(userName != null) userName = userName.Trim();
            if(projName != null) projName = projName.Trim();
            if(code != null) code = code.Trim();

            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(code) || string.IsNullOrEmpty(projName))
            {
                throw new Exception("Parameters 'userName', 'projName' and 'code' must not be empty.");
            }

            //read param2 from Code
            byte param1 = 0;
            UInt16 param2 = 0;
            try
            {
                // Reads the high seed byte first, so "1A2B" rebuilds p = 0x1A2B. A code shorter
                // than 22 characters or with non-hex digits ends in the catch below.
                string tempStr = "" + code[12] + code[18] + code[1] + code[7];
                param2 = Convert.ToUInt16(tempStr, 16);

                // make LicType from Code
                string licTypeStr = "" + code[3] + code[21];
                param1 = Convert.ToByte(licTypeStr, 16);
            }
            catch { throw new Exception("Wrong code format."); }

            // make the key again and compare
            string str = this.GetCode(projName, userName, param1, param2);
            CheckCodeResult result = new CheckCodeResult();
            // Ordinal comparison against the uppercase, dashed form, so case and dashes must match
            // exactly.
            result.IsCodeCorrect = (str == code);
            // The license type is returned even when the code is wrong.
            result.LicenseType = param1;
            return result;
        }

        /// <summary>
        /// XOR array b and b1
        /// consistently select each element in b and b1 and xor it with each other. For example: res[0] = b[0] xor b1[0];
        /// </summary>
        /// <param name="b">array1</param>
        /// <param name="b1">array2</param>
        /// <returns></returns>
        private byte[] xorArr(byte[] b, byte[] b1)
        {
            if (b1.Length != b1.Length) throw new Exception("Arrays must be the same length.");
            int nLen = b.Length;
            byte[] ret = new byte[nLen];
            for (int i = 0; i < nLen; i++)
            {
                // b1 is read by b's indices, so it must be at least as long as b.
                ret[i] = (byte)(b[i] ^ b1[i]);
            }
            return ret;
        }

        /// <summary>
        /// function xors a half of array bytes with another half and returns it
        /// for example: b[0] = b[0] xor b[8]; 
        /// </summary>
        /// <returns></returns>
        private byte[] arr16toarr8(byte[] b)
        {
            byte[] ret = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                // The input needs at least 16 bytes, and only the first 16 are used.
                ret[i] = (byte)(b[i] ^ b[i + 8]);
            }
            return ret;
        }

        private byte[] MD5_ComputeHash(byte[] bArr)
        {
            MD5 md5 = MD5.Create();
            byte[] bRes = md5.ComputeHash(bArr);
            return bRes;
        }

        private byte[] MD5_ComputeHash(string s)
        {
            MD5 md5 = MD5.Create();
            // These are UTF-16 little-endian bytes, so changing the encoding changes every key.
            byte[] bRes = Encoding.Unicode.GetBytes(s);
            bRes = md5.ComputeHash(bRes);
            return bRes;
        }

        public struct CheckCodeResult
        {
            public bool IsCodeCorrect;
            public byte LicenseType;
        }
    }
}
