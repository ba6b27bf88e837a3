using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_Dispatch”模型
	/// </summary>
	public class N47_Dispatch_Model
	{
		/// <summary>
		/// Order for one project through d_pid. Unlike some sibling orders it has no completion
		/// time, only the flag.
		/// </summary>
		private Guid _d_id;
		private Guid _d_pid;
		private Guid _d_uid;
		private DateTime _d_date;
		private string _d_note;
		private int _d_index;
		/// <summary>
		/// This is false on a new instance until set.
		/// </summary>
		private bool _d_complete;
		
		/// <summary>
		/// 发货中心单编码
		/// </summary>
		public Guid d_id
		{
			get{ return this._d_id; }
			set{ this._d_id = value; }
		}	
		/// <summary>
		/// 项目编码
		/// </summary>
		public Guid d_pid
		{
			get{ return this._d_pid; }
			set{ this._d_pid = value; }
		}	
		/// <summary>
		/// 用户编码
		/// </summary>
		public Guid d_uid
		{
			get{ return this._d_uid; }
			set{ this._d_uid = value; }
		}	
		/// <summary>
		/// 日期
		/// </summary>
		public DateTime d_date
		{
			get{ return this._d_date; }
			set{ this._d_date = value; }
		}	
		/// <summary>
		/// 备注
		/// </summary>
		public string d_note
		{
			get{ return this._d_note; }
			set{ this._d_note = value; }
		}	
		/// <summary>
		/// 排序
		/// </summary>
		public int d_index
		{
			get{ return this._d_index; }
			set{ this._d_index = value; }
		}	
		/// <summary>
		/// 是否已经完成
		/// </summary>
		public bool d_complete
		{
			get{ return this._d_complete; }
			set{ this._d_complete = value; }
		}	
		
	}
}
