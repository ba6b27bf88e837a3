/*
 * Holds one record linking a project and a user by Guid, with a date, note, sort index and
 * completion state. It has the same field layout as N47_ImageText_Model and, like it, only stores
 * what callers assign.
 */
using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_Planner”模型
	/// </summary>
	public class N47_Planner_Model
	{
		private Guid _pl_id;
		private Guid _pl_pid;
		private Guid _pl_uid;
		private DateTime _pl_date;
		private string _pl_note;
		/// <summary>
		/// Sort position only: no uniqueness or range is kept here, so duplicate and negative
		/// values pass through.
		/// </summary>
		private int _pl_index;
		/// <summary>
		/// Setting pl_complete to true leaves pl_completeDate at DateTime.MinValue unless the
		/// caller also assigns it.
		/// </summary>
		private bool _pl_complete;
		private DateTime _pl_completeDate;
		
		/// <summary>
		/// 策划单编码
		/// </summary>
		public Guid pl_id
		{
			get{ return this._pl_id; }
			set{ this._pl_id = value; }
		}	
		/// <summary>
		/// 项目编码
		/// </summary>
		public Guid pl_pid
		{
			get{ return this._pl_pid; }
			set{ this._pl_pid = value; }
		}	
		/// <summary>
		/// 用户编码
		/// </summary>
		public Guid pl_uid
		{
			get{ return this._pl_uid; }
			set{ this._pl_uid = value; }
		}	
		/// <summary>
		/// 日期
		/// </summary>
		public DateTime pl_date
		{
			get{ return this._pl_date; }
			set{ this._pl_date = value; }
		}	
		/// <summary>
		/// 备注
		/// </summary>
		public string pl_note
		{
			get{ return this._pl_note; }
			set{ this._pl_note = value; }
		}	
		/// <summary>
		/// 排序
		/// </summary>
		public int pl_index
		{
			get{ return this._pl_index; }
			set{ this._pl_index = value; }
		}	
		/// <summary>
		/// 是否已经完成
		/// </summary>
		public bool pl_complete
		{
			get{ return this._pl_complete; }
			set{ this._pl_complete = value; }
		}	
		/// <summary>
		/// 完成时间
		/// </summary>
		public DateTime pl_completeDate
		{
			get{ return this._pl_completeDate; }
			set{ this._pl_completeDate = value; }
		}	
		
	}
}
