/*
 * Builds a fixed XML document for a Contract by string concatenation, one element per line joined
 * with Environment.NewLine. Only the number and subject pass through EscapeText; the other values
 * are written with default formatting. Prepaid maps true to Аванс, false to Постоплата and null to
 * the unknown-form text.
 */
using System;
using System.Security;
using PriveRo.Data.Models.Docflow;

namespace PriveRo.Data.Helpers
{
    /// <summary>
    /// Помошник по работе с xml
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Вернуть xml представление договора
        /// </summary>
        /// <param name="contract"></param>
        /// <returns></returns>
        public static string ToXml(this Contract contract) => @"<?xml version=""1.0"" encoding=""utf-8""?>" + Environment.NewLine + 
@"<root>" + Environment.NewLine + 
@"  <ТипДокумента>Договор</ТипДокумента>" + Environment.NewLine + 
$"  <ДатаДоговора>{contract.CreationDate}</ДатаДоговора>" + Environment.NewLine + 
$"  <НомерДоговора>{EscapeText(contract.Number)}</НомерДоговора>" + Environment.NewLine + 
$"  <ПредметДоговора>{EscapeText(contract.Subject)}</ПредметДоговора>" + Environment.NewLine + 
$"  <СуммаДоговора>{contract.Payment}</СуммаДоговора>" + Environment.NewLine + 
$"  <НДС type=\"%\">{contract.NDS}</НДС>" + Environment.NewLine + 
$"  <УсловияОплаты>{(contract.Prepaid.HasValue ? (contract.Prepaid.Value ? "Аванс" : "Постоплата") : "Форма оплаты неизвестна")}</УсловияОплаты>" + Environment.NewLine + 
$"  <Отправитель>{contract.Docflow.OwnerGuid}</Отправитель>" + Environment.NewLine + 
$"  <Получатель>{contract.Docflow.RecipientGuid}</Получатель>" + Environment.NewLine +
@"</root>";

        /// <summary>
        /// SecurityElement.Escape replaces &amp;, &lt;, &gt;, quotes and apostrophes with XML
        /// entities. A null value yields null, which the interpolation writes as an empty element.
        /// </summary>
        private static string EscapeText(object value) => SecurityElement.Escape(value?.ToString());
    }
}
