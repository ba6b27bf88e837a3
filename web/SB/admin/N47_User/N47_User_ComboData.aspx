<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_User_ComboData.aspx.cs" Inherits="SB_admin_N47_User_N47_User_ComboData" %>
