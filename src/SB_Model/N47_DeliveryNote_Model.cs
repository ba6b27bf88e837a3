/*
 * Stores one delivery-note header as plain get/set properties with no checks or computed values.
 * N47_DeliveryNoteDetails_Model carries a dnd_dnid Guid of the same type as dn_id here, but
 * neither class enforces that link.
 */
using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_DeliveryNote”模型
	/// </summary>
	public class N47_DeliveryNote_Model
	{
		private Guid _dn_id;
		/// <summary>
		/// dn_number is free text kept apart from the Guid dn_id, so two notes can share a number
		/// unless the caller prevents it.
		/// </summary>
		private string _dn_number;
		private int _dn_index;
		/// <summary>
		/// Same Guid type as N47_Customer_Model.c_id; it stays Guid.Empty until assigned and
		/// nothing here checks that the customer exists.
		/// </summary>
		private Guid _dn_customer;
		private string _dn_address;
		private string _dn_delivery;
		/// <summary>
		/// Non-nullable, so an unset delivery date reads DateTime.MinValue rather than null.
		/// </summary>
		private DateTime _dn_date;
		private Guid _dn_uid;
		private string _dn_note;
		
		/// <summary>
		/// 送货单编码
		/// </summary>
		public Guid dn_id
		{
			get{ return this._dn_id; }
			set{ this._dn_id = value; }
		}	
		/// <summary>
		/// 送货单编号
		/// </summary>
		public string dn_number
		{
			get{ return this._dn_number; }
			set{ this._dn_number = value; }
		}	
		/// <summary>
		/// 序号
		/// </summary>
		public int dn_index
		{
			get{ return this._dn_index; }
			set{ this._dn_index = value; }
		}	
		/// <summary>
		/// 客户编码
		/// </summary>
		public Guid dn_customer
		{
			get{ return this._dn_customer; }
			set{ this._dn_customer = value; }
		}	
		/// <summary>
		/// 收货地址
		/// </summary>
		public string dn_address
		{
			get{ return this._dn_address; }
			set{ this._dn_address = value; }
		}	
		/// <summary>
		/// 送货人
		/// </summary>
		public string dn_delivery
		{
			get{ return this._dn_delivery; }
			set{ this._dn_delivery = value; }
		}	
		/// <summary>
		/// 送货日期
		/// </summary>
		public DateTime dn_date
		{
			get{ return this._dn_date; }
			set{ this._dn_date = value; }
		}	
		/// <summary>
		/// 用户编码
		/// </summary>
		public Guid dn_uid
		{
			get{ return this._dn_uid; }
			set{ this._dn_uid = value; }
		}	
		/// <summary>
		/// 备注
		/// </summary>
		public string dn_note
		{
			get{ return this._dn_note; }
			set{ this._dn_note = value; }
		}	
		
	}
}
