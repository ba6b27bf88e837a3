<%@ Page Language="C#" AutoEventWireup="true" Src="N47_Program_Delete.aspx.cs" Inherits="SB_admin_N47_Program_N47_Program_Delete" %>
