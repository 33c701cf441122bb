<%@ Control Language="C#" CodeBehind="PopupHeader.ascx.cs" Inherits="UserControls_PopupHeader" %>
<div class="PopupHeader"><%= Page.Title %></div>
