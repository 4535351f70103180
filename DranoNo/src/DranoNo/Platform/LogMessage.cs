using System;
using RenvoDor.Properties;

namespace DranoNo.Platform
{
	/// <summary><see cref="ILogMessage">ILogMessage</see>. Сообщение о возможных проблемах при компиляции, выполнении или загрузке (в том числе, при столкновении свойств)</summary>
	public sealed class LogMessage : ILogMessage
	{
		/// <summary>
		/// Fields are set only in the constructors and exposed only through getters, so a message
		/// never changes after creation.
		/// </summary>
		private MessageTypes		mType;			// тип сообщения
		private string				mTitle;			// заголовок
		private string				mDescription;	// описание
		private object				mOwner;			// объект-владелец
		/// <summary>
		/// Stays null when the four-argument constructor is used; only the five-argument one sets
		/// it.
		/// </summary>
		private IMetaProperty		mProperty;		// свойство, с которым связано сообщение

		/// <summary>Создает сообщение без привязки к свойствам</summary>
		public LogMessage(MessageTypes type, string title, string description, object owner)
		{
			mType = type;
			mTitle = title;
			mDescription = description;
			mOwner = owner;
		}
		
		/// <summary>Создает сообщение, привязанное к свойству</summary>
		public LogMessage(MessageTypes type, string title, string description, object owner, 
						IMetaProperty property)
		{
			mType = type;
			mTitle = title;
			mDescription = description;
			mOwner = owner;
			mProperty = property;
		}

		/// <summary>Получить строковое представление сообщения</summary>
		public override string ToString()
		{
			// A null title or description concatenates as empty text, so the result still contains
			// the colon and space.
			return mTitle + ": " + mDescription;
		}

		/// <summary><see cref="ILogMessage.Type">ILogMessage.Type</see></summary>
		public MessageTypes Type
		{
			get{ return mType; }
		}
		
		/// <summary><see cref="ILogMessage.Title">ILogMessage.Title</see></summary>
		public string Title
		{
			get{ return mTitle; }
		}
		
		/// <summary><see cref="ILogMessage.Description">ILogMessage.Description</see></summary>
		public string Description
		{
			get{ return mDescription; }
		}
		
		/// <summary><see cref="ILogMessage.Owner">ILogMessage.Owner</see></summary>
		public object Owner
		{
			get{ return mOwner; }
		}
		
		/// <summary><see cref="ILogMessage.Property">ILogMessage.Property</see></summary>
		public IMetaProperty Property
		{
			get{ return mProperty; }
		}
	}
}
