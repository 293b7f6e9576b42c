using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

// ReSharper disable once CheckNamespace
namespace PriveRo.Data.Models.Identity
{
	public class CertificateAuthority
	{
		/// <summary>
		/// Инициализирует новый экземпляр класса CertificateAuthority.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="inn">The inn.</param>
		/// <param name="isTest">The is test.</param>
		/// <exception cref="ArgumentException"></exception>
		public CertificateAuthority(string name, string inn, bool isTest)
		{
			// Whitespace-only values are rejected as well as null and empty ones.
			if (string.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentException("Параметр должен быть заполнен", nameof(name));
			}

			// Only blankness is checked here. The 10 to 12 character length of Inn comes only from
			// the attributes.
			if (string.IsNullOrWhiteSpace(inn))
			{
				throw new ArgumentException("Параметр должен быть заполнен", nameof(inn));
			}

			CertificateAuthorityGuid = Guid.NewGuid();
			Name = name;
			Inn = inn;
			IsTest = isTest;
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса CertificateAuthority.
		/// </summary>
		private CertificateAuthority()
		{
		}

		/// <summary>
		/// Уникальный идентификатор УЦ.
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[Key]
		public Guid CertificateAuthorityGuid { get; private set; }

		/// <summary>
		/// Наименование УЦ.
		/// </summary>
		[Required]
		public string Name { get; private set; }

		/// <summary>
		/// ИНН УЦ.
		/// </summary>
		[Required, MaxLength(12), MinLength(10)]
		public string Inn { get; private set; }

		/// <summary>
		/// Является ли УЦ тестовым.
		/// </summary>
		public bool IsTest { get; private set; }

		/// <summary>
		/// Клонирует данный объект.
		/// </summary>
		/// <param name="inn">ИНН.</param>
		/// <param name="name">Имя.</param>
		/// <returns>Склонированный объект.</returns>
		public CertificateAuthority Clone(string inn, string name)
		{
			// The clone gets a new Guid and copies only IsTest from this instance. The arguments
			// are passed on in constructor order (name, inn), so the same non-blank checks apply.
			return new CertificateAuthority(name, inn, IsTest);
		}
	}
}
