<%@ Page Language="C#" AutoEventWireup="true" Src="N47_PrintForm_Dataview.aspx.cs" Inherits="SB_admin_N47_PrintForm_N47_PrintForm_Dataview" %>
