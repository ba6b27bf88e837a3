<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Exit.aspx.cs" Inherits="SI_admin_index_Exit" %>
