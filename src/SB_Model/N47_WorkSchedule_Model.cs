using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_WorkSchedule”模型
	/// </summary>
	public class N47_WorkSchedule_Model
	{
		/// <summary>
		/// Schedule entry for one project and user. ws_pid and ws_uid stay Guid.Empty until
		/// assigned.
		/// </summary>
		private Guid _ws_id;
		private Guid _ws_pid;
		private Guid _ws_uid;
		/// <summary>
		/// A date that was never set reads as DateTime.MinValue, not null.
		/// </summary>
		private DateTime _ws_date;
		private string _ws_content;
		private int _ws_index;
		private string _ws_note;
		
		/// <summary>
		/// 工作日程表编号
		/// </summary>
		public Guid ws_id
		{
			get{ return this._ws_id; }
			set{ this._ws_id = value; }
		}	
		/// <summary>
		/// 项目编码
		/// </summary>
		public Guid ws_pid
		{
			get{ return this._ws_pid; }
			set{ this._ws_pid = value; }
		}	
		/// <summary>
		/// 用户编码
		/// </summary>
		public Guid ws_uid
		{
			get{ return this._ws_uid; }
			set{ this._ws_uid = value; }
		}	
		/// <summary>
		/// 日期
		/// </summary>
		public DateTime ws_date
		{
			get{ return this._ws_date; }
			set{ this._ws_date = value; }
		}	
		/// <summary>
		/// 工作内容
		/// </summary>
		public string ws_content
		{
			get{ return this._ws_content; }
			set{ this._ws_content = value; }
		}	
		/// <summary>
		/// 排序
		/// </summary>
		public int ws_index
		{
			get{ return this._ws_index; }
			set{ this._ws_index = value; }
		}	
		/// <summary>
		/// 备注
		/// </summary>
		public string ws_note
		{
			get{ return this._ws_note; }
			set{ this._ws_note = value; }
		}	
		
	}
}
