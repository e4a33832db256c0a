/*
 * Keys for ISecureDataRepository entries, numbered in steps of ten from 0 to 50.
 */
using BraviNor.DataAccess.Interfaces;

namespace BraviNor.DataAccess
{
	public enum SecureDataKey
	{
		passcode = 0,
		passcodehash = 10,
		passcode_attempts = 20,
		emailaddress = 30,
		termsagreedversion = 40,
		uniqueId = 50
	}
}
