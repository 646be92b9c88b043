/*
 * Builds a login request carrying the current local time, sends it through a UserCreationClient
 * and returns the raw reply. Separately reduces any string to a one-byte checksum written as hex;
 * the two methods never call each other.
 */
using System;
using System.ServiceModel;
using BLL;
using Model;
using FenraTo.Web.FTApiCallSvc;
using System.ServiceModel.Activation;
using System.ServiceModel.Configuration;

namespace FenraTo.Web.Services 
{
    public class FTApiCall : IFTApiCall
    {
        public FTApiCall()
        {

        }

        public String CallFtApiSession()
        {
            UserCreationClient vUserCreationClient = new UserCreationClient();
            // The timestamp is local time, day first, in 24-hour form.
            string strLoginRequest = "{Login:{MemberID:'<MEMBER_ID>',CallerDateTime:'" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "',CheckSumKey:'<CHECKSUM_KEY>'}}";
            string strLoginResponse = vUserCreationClient.Login(strLoginRequest);
            string[] responseSplit = strLoginResponse.Split('|');
            return strLoginResponse;
        }

        public string GenerateCheckSum(string strRequestString)
        {
            try
            {
                char[] _chrInputString = strRequestString.ToCharArray();

                long _longStringLength = _chrInputString.Length;

                char[] _chArrNewString = new char[4];
                long _longStringCounter = 0;

                uint _intASCIISum = 0;

                while (_longStringCounter < _longStringLength)
                {
                    // Adds each character's UTF-16 code.
                    _intASCIISum += _chrInputString[_longStringCounter++];
                }

                // Keeps the low byte: "AB" gives 65+66=131, returned as "83".
                _intASCIISum %= 256;

                // Always two uppercase digits, so 10 becomes "0A".
                return _intASCIISum.ToString("X2");
            }
            catch (Exception)
            {
                // Any exception, such as a null input, yields this fixed string instead of a
                // checksum.
                return "NDL";
            }

        }


    }
}
