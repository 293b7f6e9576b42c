/*
 * Loads banks from Bic.xml, gives each a new Guid and a region found from its BIC, and saves them
 * all in one batch.
 */
using System;
using System.IO;
using System.Linq;
using PriveRo.Data.Enums;
using PriveRo.Data.Models;
using PriveRo.Utils.Extensions;
using PriveRo.Data.Models.BaseTypes;
using System.Xml.Linq;

namespace PriveRo.Data
{
	public partial class DataInitializer
	{
		private void AddBanks(string handbooksFolderPath)
		{
			foreach (var b in XDocument.Load(Path.Combine(handbooksFolderPath, "Bic.xml")).Descendants("bik").Select(d=>new Bank
			{
							BankGuid = Guid.NewGuid(),
							Name = d.Attribute("name").Value,
							Bic = d.Attribute("bik").Value,
							CorrespondentAccount = d.Attribute("ks").Value,
							Address = $"{d.Attribute("index").Value},{d.Attribute("city").Value},{d.Attribute("address").Value}"
			} ).ToList())
			{
				// The region key is the BIC's characters at index 2 and 3, so "041234567" gives
				// "12".
				string okato = b.Bic.Substring(2 ,2); 
				var region = _context.Regions.FirstOrDefault(r => r.Okato == okato);
				if(region != null)
				{
					b.RegionId=region.RegionId;
				}else{
					// A key that matches no region falls back to region id 89.
					b.RegionId=89;
				}
				_context.Banks.Add(b);
			}
			// Nothing is stored until this single save, after every bank has been added.
			_context.SaveChanges();
		}
	}
}
