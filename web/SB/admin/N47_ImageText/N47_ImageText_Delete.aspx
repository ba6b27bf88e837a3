<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_ImageText_Delete.aspx.cs" Inherits="SB_admin_N47_ImageText_N47_ImageText_Delete" %>
