using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace Fenvimex.Clases
{
	public class Encriptacion
	{
		private byte[] _key;
		private byte[] _iv;

		protected string keyBase = "<KEY_PLACEHOLDER>";
		protected string ivBase = "<IV_PLACEHOLDER>";
		protected bool configBase = true;

		public Encriptacion()
		{
			this._key = System.Text.Encoding.ASCII.GetBytes(keyBase);
			this._iv = System.Text.Encoding.ASCII.GetBytes(ivBase);
		}

		public Encriptacion(string key, string iv)
		{
			this._key = System.Text.Encoding.ASCII.GetBytes(key);
			this._iv = System.Text.Encoding.ASCII.GetBytes(iv);
			configBase = false;
		}

		/// <summary>
		/// GenerateKey serves only to learn the default 32-byte key length; its random key is never
		/// used. Shorter input is zero-padded (10 bytes plus 22 zeros), and longer input is
		/// returned unchanged.
		/// </summary>
		protected byte[] arreglarKey(byte[] datos, RijndaelManaged enc)
		{
			//Generamos la llave.

			enc.GenerateKey();

			//Se verifica que el tamaño de la llave sea
			//mayor al tamaño de los datos, si
			//lo es se debe arreglar.

			if (datos.Length < enc.Key.Length)
			{
				System.Array.Resize(ref datos, enc.Key.Length);
			}

			return datos;
		}

		/// <summary>
		/// The same rule applies to the 16-byte IV: shorter input is zero-padded.
		/// </summary>
		protected byte[] arreglarIV(byte[] datos, RijndaelManaged enc)
		{
			//Generamos el vector de inicialización.

			enc.GenerateIV();

			//Se verifica que el tamaño de Vi sea
			//mayor al tamaño de los datos, si
			//lo es se debe arreglar.

			if (datos.Length < enc.IV.Length)
			{
				System.Array.Resize(ref datos, enc.IV.Length);
			}

			return datos;
		}

		public string Encripta(string inputText)
		{
			byte[] clearText = System.Text.Encoding.UTF8.GetBytes(inputText);
			byte[] result;

			using (var algoritmo = new RijndaelManaged())
			{
				// The resized arrays are stored back, so later calls reuse them as they are.
				_key = arreglarKey(_key, algoritmo);
				_iv = arreglarIV(_iv, algoritmo);

				using (var memStream = new MemoryStream(clearText.Length))
				{
					//Ciframos los datos usando el modo Write.                    

					using (var cryptoStream = new CryptoStream(memStream, algoritmo.CreateEncryptor(this._key, this._iv), CryptoStreamMode.Write))
					{
						cryptoStream.Write(clearText, 0, clearText.Length);
						// This writes the final padded block; for example, 5 input bytes give 16
						// cipher bytes, or 24 Base64 characters.
						cryptoStream.FlushFinalBlock();
						cryptoStream.Close();
					}

					result = memStream.ToArray();
				}
			}


			return Convert.ToBase64String(result);

		}

		public string Desencriptar(string inputText, bool esWeb = true)
		{
			//en caso de que  el token venga de la web
			if (esWeb && inputText != null)
			{
				// Query strings decode '+' as a space, so spaces are turned back into Base64 '+'.
				inputText = inputText.Replace(" ", "+");
			}
			//En caso de que venga vacío o sea nulo, retornamos una cadena vacía
			if (String.IsNullOrEmpty(inputText))
			{
				return "";
			}
			// While configBase is still true, as after the parameterless constructor, nothing is
			// decrypted and an empty string is returned.
			if (configBase)
			{
				return "";
			}

			byte[] cipheredBuffer = Convert.FromBase64String(inputText);


			string result = string.Empty;

			using (var algoritmo = new RijndaelManaged())
			{
				_key = arreglarKey(_key, algoritmo);
				_iv = arreglarIV(_iv, algoritmo);

				using (var memStream = new MemoryStream(cipheredBuffer))
				{
					//Desciframos los datos usando el modo Read.                   

					using (var cryptoStream = new CryptoStream(memStream, algoritmo.CreateDecryptor(_key, _iv), CryptoStreamMode.Read))
					{
						using (StreamReader reader = new StreamReader(cryptoStream, true))
						{
							result = reader.ReadToEnd();
						}
					}

				}
			}


			return result;
		}

	}
}
