/*
 * Stores one date value under a string primary key.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Models
{
	public class DatabaseUpdateStatus
	{
		[Key]
		public string KeyId { get; set; }
		public DateTime DateValue { get; set; }
	}
}
