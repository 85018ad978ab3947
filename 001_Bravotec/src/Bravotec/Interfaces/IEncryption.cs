/*
 * Encrypts text with a password; decryption returns success as bool and plaintext via out.
 */
using UnityEngine;

namespace Bravotec.Interfaces
{
public interface IEncryption{

	string DESEncrypt(string textToEncrypt, string password);
	bool Decrypt(string textToDecrypt,string password, out string plainText);
}
}
