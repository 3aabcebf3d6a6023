/*
 * Password-based text encryption, whose decryption reports success as a bool.
 */
using System.Security.Cryptography;

public interface IEncryption
{
	string Encrypt( string plainText, string password );
	
	bool TryDecrypt( string cipherText, string password, out string plainText );
}
