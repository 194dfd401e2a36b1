using System;
using System.Linq;
using UnityEngine;

namespace Dordevel.IDChecker
{
    /// <summary>
    /// Reads the SDK tokens from Resources/DordevelTokens, a JsonArrayUtility array of name and value
    /// pairs.
    /// </summary>
    public static class DordevelIDChecker
    {
        [Serializable]
        private class Token
        {
            public string Name;

            public string Value;
        }

        /// <summary>
        /// An absent token gives an empty string.
        /// </summary>
        public static string GetTokenByType(TokenType type)
        {
            var tokensFile = Resources.Load<TextAsset>("DordevelTokens");
            if (tokensFile == null)
            {
                return string.Empty;
            }

            var token = JsonArrayUtility.FromJson<Token>(tokensFile.text).FirstOrDefault(x => x.Name == type.ToString());
            return token == null ? string.Empty : token.Value ?? string.Empty;
        }
    }
}
