<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Dispatch_SetShow.aspx.cs" Inherits="SB_admin_N47_Dispatch_N47_Dispatch_SetShow" %>
