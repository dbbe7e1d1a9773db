<%@ Page Language="C#" %>
<%@ Register TagPrefix="pe" Namespace="ProEdit2" Assembly="ProEdit2" %>
<html>
<head><title>ProEdit2 example: authors</title></head>
<body>
<form id="Form1" runat="server">
	<pe:Editor id="Authors" runat="server" Table="authors" Title="Authors" AllowNew="true" AllowEdit="true" AllowUpdate="true" AllowDelete="true" AllowCancel="true" AllowSort="true" SelectableRows="true">
		<varchar Name="email" Title="E-mail" IsEmail="true"/>
	</pe:Editor>
	<p><a href="Default.aspx">Books</a></p>
</form>
</body>
</html>
