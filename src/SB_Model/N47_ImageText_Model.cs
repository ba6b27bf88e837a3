/*
 * Carries one work record tied to a project and a user by Guid, with a date, note, sort index and
 * completion state, as unchecked get/set properties.
 */
using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_ImageText”模型
	/// </summary>
	public class N47_ImageText_Model
	{
		private Guid _it_id;
		/// <summary>
		/// Guid of the same type as N47_Project_Model.p_id; it reads Guid.Empty until assigned.
		/// </summary>
		private Guid _it_pid;
		private Guid _it_uid;
		private DateTime _it_date;
		private string _it_note;
		private int _it_index;
		/// <summary>
		/// The flag and the date are independent fields: setting it_complete does not stamp
		/// it_completeDate, so callers must set both.
		/// </summary>
		private bool _it_complete;
		/// <summary>
		/// Non-nullable, so an unfinished record reads DateTime.MinValue here, not null.
		/// </summary>
		private DateTime _it_completeDate;
		
		/// <summary>
		/// 图文制作单编码
		/// </summary>
		public Guid it_id
		{
			get{ return this._it_id; }
			set{ this._it_id = value; }
		}	
		/// <summary>
		/// 项目编码
		/// </summary>
		public Guid it_pid
		{
			get{ return this._it_pid; }
			set{ this._it_pid = value; }
		}	
		/// <summary>
		/// 用户编码
		/// </summary>
		public Guid it_uid
		{
			get{ return this._it_uid; }
			set{ this._it_uid = value; }
		}	
		/// <summary>
		/// 日期
		/// </summary>
		public DateTime it_date
		{
			get{ return this._it_date; }
			set{ this._it_date = value; }
		}	
		/// <summary>
		/// 备注
		/// </summary>
		public string it_note
		{
			get{ return this._it_note; }
			set{ this._it_note = value; }
		}	
		/// <summary>
		/// 排序
		/// </summary>
		public int it_index
		{
			get{ return this._it_index; }
			set{ this._it_index = value; }
		}	
		/// <summary>
		/// 是否已经完成
		/// </summary>
		public bool it_complete
		{
			get{ return this._it_complete; }
			set{ this._it_complete = value; }
		}	
		/// <summary>
		/// 完成时间
		/// </summary>
		public DateTime it_completeDate
		{
			get{ return this._it_completeDate; }
			set{ this._it_completeDate = value; }
		}	
		
	}
}
