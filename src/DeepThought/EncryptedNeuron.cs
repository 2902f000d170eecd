/*
 * Stores its "data" child as Base64 AES-CBC ciphertext under one random key and IV that all
 * instances share, so the text decrypts only within the same run.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DeepThought
{
    /// <summary>Holds its "data" child encrypted with AES, under a key made at run time.</summary>
    public class EncryptedNeuron : Neuron
    {
        private static readonly Aes _aes = Aes.Create();

        public EncryptedNeuron(Neuron parent, CreationParameters parameters)
            : base(parent, parameters)
        {
            // Encrypts the markup's plain text in place; a missing data child is created empty
            // first.
            setData(getChild("data", true).Text);
        }

        public string getData()
        {
            return Encoding.UTF8.GetString(_aes.DecryptCbc(Convert.FromBase64String(getChild("data").Text), _aes.IV));
        }

        public void setData(string text)
        {
            getChild("data", true).Text = Convert.ToBase64String(_aes.EncryptCbc(Encoding.UTF8.GetBytes(text), _aes.IV));
        }
    }
}
