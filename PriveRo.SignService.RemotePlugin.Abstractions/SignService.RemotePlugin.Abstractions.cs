using System;
using System.Threading.Tasks;

namespace PriveRo.SignService.RemotePlugin.Abstractions
{
	public class SignRequest
	{
		/// <summary>
		/// Уникальный гуид обработки.
		/// </summary>
		public Guid SignRequestGuid { get; set; }

		/// <summary>
		/// Гуид подписываемого документа.
		/// </summary>
		public Guid? FileGuid { get; set; }

		/// <summary>
		/// Имя подписываемого файла.
		/// </summary>
		public string FileName { get; set; }

		/// <summary>
		/// Бинарные данные для подписания.
		/// </summary>
		public Byte[] Data { get; set; }

		/// <summary>
		/// Skid сертификата по которому выполняется подпись.
		/// </summary>
		public string Skid { get; set; }

		/// <summary>
		/// Guid сертификата по котоаркму выполняется подпись.
		/// Зачем сервису подписи знать об этом? - Нужен для плагина - для поиска и генерации данных по сертификату.
		/// </summary>
		public Guid? RegCertId { get; set; }

		/// <summary>
		/// Пользователь внешний
		/// </summary>
		public bool IsExternal { get; set; }

		/// <summary>
		/// Токен.
		/// </summary>
		public bool IsTokenCert { get; set; }

		/// <summary>
		/// Отправить результат Callback'ом
		/// </summary>
		public bool IsNeedSending { get; set; }

		public SignRequest()
		{
			// Every constructor draws a fresh id, so each instance gets its own SignRequestGuid. A
			// serializer that sets the property after this constructor runs replaces the generated
			// value.
			SignRequestGuid = Guid.NewGuid();
		}

		/// <summary>
		/// Обычная диагностическая подпись вложения (на экране "вложения")
		/// </summary>
		public SignRequest(Guid fileGuid, string skid, bool isTokenCert = false, string fileName = null, Guid? regCertId = null, bool isNeedSending = false)
		{
			SignRequestGuid = Guid.NewGuid();
			// This overload leaves Data null, so the bytes to sign are identified only by
			// FileGuid.
			FileGuid = fileGuid;
			Skid = skid;
			IsTokenCert = isTokenCert;
			FileName = fileName;
			RegCertId = regCertId;
			IsNeedSending = isNeedSending;
		}

		/// <summary>
		/// Внутренняя утилитарная подпись Data.
		/// </summary>
		public SignRequest(Byte[] data, string skid, bool isTokenCert = false)
		{			
			SignRequestGuid = Guid.NewGuid();
			// This overload leaves FileGuid, FileName and RegCertId null and IsNeedSending false.
			Data = data;
			Skid = skid;
			IsTokenCert = isTokenCert;
		}
	}

	/// <summary>
	/// Matched to its request through SignRequestGuid.
	/// </summary>
	public class SignResultEntry
	{
		/// <summary>
		/// Id обработки. 
		/// </summary>
		public Guid SignRequestGuid { get; set; }

		/// <summary>
		/// Сохраненная подпись.
		/// </summary>
		public string Sign { get; set; }

		/// <summary>
		/// Ошибка.
		/// </summary>
		public string Error { get; set; }

		public SignResultEntry() { }
	}

	/// <summary>
	/// SignData returns a Task with no value, so the signature is not handed back by this call.
	/// </summary>
	public interface IPlugin
	{
		/// <summary>
		/// Подписать Data.
		/// </summary>
		/// <param name="signRequestGuid">Id запроса подписи.</param>
		/// <param name="data">Данные для подписи.</param>
		/// <param name="skid">Skid сертификата.</param>
		Task SignData(Guid signRequestGuid, byte[] data, string skid);
	}
}
