using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace PriveRo.Utils.Extensions
{
    /// <summary>
    /// Методы расширения для операций с JSON.
    /// </summary>
    public static class JsonExtensions
    {
        /// <summary>
        /// Заменяет массив первым элементом. Удобно для ответов традиционно приходящих в массиве, которые на деле всегда содержат один элемент.
        /// Используется для упрощения логики создания моделей.
        /// </summary>
        /// <param name="arrayToken">Корневой элемент ответа, представленный массивом объектов - должен быть массивом.</param>
        /// <param name="mainPropName">Имя признака главного элемента массива. По умолчанию берется первый элемент массива</param>
        public static void ReplaceArrayWithFirst(this JArray arrayToken, string mainPropName = null)
        {
            JToken firstToken = JValue.CreateNull();

            if (arrayToken != null && arrayToken.Children().Any())
            {
                // With mainPropName given, picks the first object whose property value reads
                // "true" in any case, string or boolean; if none matches, the first element.
                firstToken = arrayToken.FirstOrDefault(t => mainPropName.IsEmpty() || (t as JObject)?.Property(mainPropName)?.Value?.GetValue()?.ToLower() == true.ToString().ToLower()) ?? arrayToken.First();
                // The array is swapped in its parent for the chosen token; null or empty arrays
                // are left untouched.
                arrayToken.Replace(firstToken);
            }
        }

        public static string GetValue(this JToken token)
        {
            string strToken = null;
            if (token != null)
            {
                if (token.Type == JTokenType.Integer)
                {
                    // Integers are formatted through decimal with the invariant culture; a string
                    // token comes back without quotes, an object or array as JSON text.
                    strToken = token.ToObject<decimal>().ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    strToken = token.ToString();
                }
            }
            return strToken;
        }

        /// <summary>
        /// Вернуть значение JToken по переданному пути
        /// </summary>
        /// <param name="jobject">Корневой элемент поиска</param>
        /// <param name="path">Путь</param>
        /// <returns>Значение токена или пустая строка</returns>
        public static string GetValueByPath(this JObject jobject, string path)
        {
            string tokenValue = "";
            // SelectToken throws if the path matches several tokens; a missing path returns an
            // empty string, unlike the null from GetValue.
            JToken token = jobject.SelectToken(path);
            if (token != null)
            {
                if (token.Type == JTokenType.Integer)
                {
                    tokenValue = token.ToObject<decimal>().ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    tokenValue = token.ToString();
                }
            }
            return tokenValue;
        }

        /// <summary>
        /// Return first matching ancestor token of a specific type.
        /// </summary>
        /// <typeparam name="T">Type of the ancestor container</typeparam>
        /// <param name="token">Token to start from</param>
        /// <returns>Ancestor of type T or null</returns>
        public static T ParentOfType<T>(this JToken token) where T : JContainer
        {
            if (token == null)
            {
                return null;
            }

            JContainer container = token.Parent;
            // Exact type match, not subclasses; returns null when no ancestor has type T.
            if (container != null && container.GetType() != typeof(T))
            {
                container = ParentOfType<T>(container);
            }
            return (T)container;
        }

        /// <summary>
        /// Returns json tokens that are named the same as the parameter
        /// </summary>
        /// <param name="containerToken">Container to search</param>
        /// <param name="name">Name to find</param>
        /// <returns>Tokens that are immediate children of container tokens with the specified name</returns>
        public static List<JToken> FindTokens(this JToken containerToken, string name)
        {
            List<JToken> matches = new List<JToken>();
            FindTokens(containerToken, name, matches);
            return matches;
        }

        private static void FindTokens(JToken containerToken, string name, List<JToken> matches)
        {
            if (containerToken.Type == JTokenType.Object)
            {
                foreach (JProperty child in containerToken.Children<JProperty>())
                {
                    if (child.Name == name)
                    {
                        // The matched value is still searched, so nested properties with the same
                        // name are collected too, in depth-first order.
                        matches.Add(child.Value);
                    }
                    FindTokens(child.Value, name, matches);
                }
            }
            else if (containerToken.Type == JTokenType.Array)
            {
                foreach (JToken child in containerToken.Children())
                {
                    FindTokens(child, name, matches);
                }
            }
        }

        /// <summary>
        /// Возвращает jsonproperty либо находит его,
        /// либо создаёт, если его нет
        /// </summary>
        public static JProperty GetOrMakeJProperty(this JObject jobject, string jpath)
        {
            JProperty jprop = null;
            if (jobject == null || jpath == null)
                throw new ArgumentNullException();
            // Empty segments are dropped, so "a..b" acts as "a.b"; a path of only dots throws.
            string[] jpathParts = jpath.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (jpathParts.Length == 0)
                throw new InvalidOperationException();
            for (int i = 0; i < jpathParts.Length; i++)
            {
                string partOfJpath = jpathParts[i];
                jprop = jobject.Properties().FirstOrDefault(p => p.Name == partOfJpath);
                if (jprop == null)
                {
                    // Missing segments are created with null values. Example: on {} the path "a.b"
                    // yields {"a":{"b":null}} and returns the b property.
                    jprop = new JProperty(partOfJpath, null);
                    jobject.Add(jprop);
                }
                if (i == jpathParts.Length - 1)
                    break;
                if (jprop.Value.Type == JTokenType.Null)
                    jprop.Value = new JObject();
                // An intermediate null becomes an empty object; any other non-object value makes
                // this cast throw.
                jobject = (JObject)jprop.Value;
            }
            return jprop;
        }
    }
}
