<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_PrintForm_Delete.aspx.cs" Inherits="SB_admin_N47_PrintForm_N47_PrintForm_Delete" %>
