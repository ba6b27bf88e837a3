using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_Program”模型
	/// </summary>
	public class N47_Program_Model
	{
		/// <summary>
		/// Order for one project through pm_pid. It has a completion flag but no completion time.
		/// </summary>
		private Guid _pm_id;
		private Guid _pm_pid;
		private Guid _pm_uid;
		private DateTime _pm_date;
		private string _pm_note;
		private int _pm_index;
		/// <summary>
		/// This is false on a new instance until set.
		/// </summary>
		private bool _pm_complete;
		
		/// <summary>
		/// 程序单编码
		/// </summary>
		public Guid pm_id
		{
			get{ return this._pm_id; }
			set{ this._pm_id = value; }
		}	
		/// <summary>
		/// 项目编码
		/// </summary>
		public Guid pm_pid
		{
			get{ return this._pm_pid; }
			set{ this._pm_pid = value; }
		}	
		/// <summary>
		/// 用户编码
		/// </summary>
		public Guid pm_uid
		{
			get{ return this._pm_uid; }
			set{ this._pm_uid = value; }
		}	
		/// <summary>
		/// 日期
		/// </summary>
		public DateTime pm_date
		{
			get{ return this._pm_date; }
			set{ this._pm_date = value; }
		}	
		/// <summary>
		/// 备注
		/// </summary>
		public string pm_note
		{
			get{ return this._pm_note; }
			set{ this._pm_note = value; }
		}	
		/// <summary>
		/// 排序
		/// </summary>
		public int pm_index
		{
			get{ return this._pm_index; }
			set{ this._pm_index = value; }
		}	
		/// <summary>
		/// 是否已经完成
		/// </summary>
		public bool pm_complete
		{
			get{ return this._pm_complete; }
			set{ this._pm_complete = value; }
		}	
		
	}
}
