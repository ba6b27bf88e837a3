using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_Servicer”模型
	/// </summary>
	public class N47_Servicer_Model
	{
		/// <summary>
		/// Order for one project through s_pid. The Guid ids stay Guid.Empty until assigned.
		/// </summary>
		private Guid _s_id;
		private Guid _s_pid;
		private Guid _s_uid;
		private DateTime _s_date;
		private string _s_note;
		private int _s_index;
		/// <summary>
		/// s_complete and s_completeDate are set independently. Nothing here keeps them consistent.
		/// </summary>
		private bool _s_complete;
		/// <summary>
		/// This is not nullable, so an unset completion time reads as DateTime.MinValue.
		/// </summary>
		private DateTime _s_completeDate;
		
		/// <summary>
		/// 服务单编码
		/// </summary>
		public Guid s_id
		{
			get{ return this._s_id; }
			set{ this._s_id = value; }
		}	
		/// <summary>
		/// 项目编码
		/// </summary>
		public Guid s_pid
		{
			get{ return this._s_pid; }
			set{ this._s_pid = value; }
		}	
		/// <summary>
		/// 用户编码
		/// </summary>
		public Guid s_uid
		{
			get{ return this._s_uid; }
			set{ this._s_uid = value; }
		}	
		/// <summary>
		/// 日期
		/// </summary>
		public DateTime s_date
		{
			get{ return this._s_date; }
			set{ this._s_date = value; }
		}	
		/// <summary>
		/// 备注
		/// </summary>
		public string s_note
		{
			get{ return this._s_note; }
			set{ this._s_note = value; }
		}	
		/// <summary>
		/// 排序
		/// </summary>
		public int s_index
		{
			get{ return this._s_index; }
			set{ this._s_index = value; }
		}	
		/// <summary>
		/// 是否已经完成
		/// </summary>
		public bool s_complete
		{
			get{ return this._s_complete; }
			set{ this._s_complete = value; }
		}	
		/// <summary>
		/// 完成时间
		/// </summary>
		public DateTime s_completeDate
		{
			get{ return this._s_completeDate; }
			set{ this._s_completeDate = value; }
		}	
		
	}
}
