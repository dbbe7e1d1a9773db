<%@ Page Language="C#" %>
<%@ Register TagPrefix="pe" Namespace="ProEdit2" Assembly="ProEdit2" %>
<html>
<head><title>ProEdit2 example</title></head>
<body>
<form id="Form1" runat="server">
	<pe:Editor id="Books" runat="server" Table="books" Title="Books" AllowNew="true" AllowEdit="true" AllowUpdate="true" AllowDelete="true" AllowCancel="true" AllowSort="true" ShowSortIcons="true" PagerWidth="10">
		<varchar Name="title" Title="Title" Required="true" MaxSize="40" MinSize="2"/>
		<foreignkey Name="author_id" Title="Author" ValueColumn="name"/>
		<int Name="pages" Title="Pages"/>
		<float Name="price" Title="Price"/>
		<datetime Name="published" Title="Published" Format="yyyy-MM-dd"/>
		<bit Name="available" Title="Available"/>
		<varchar Name="description" Title="Description" HTML="true" Visible="Edit"/>
		<varchar Name="secret" Title="Secret" EncryptionKey="example-key" Visible="Edit"/>
		<image Name="cover" Title="Cover" Width="60" FileDirectory="/upload/"/>
		<chart Name="pages_chart" Title="Pages chart" ValueColumn="pages" ChartType="HorisontalBar"/>
	</pe:Editor>
	<br>
	<pe:Editor id="Chapters" runat="server" Table="chapters" Title="Chapters of the open book" RequiredEditor="Books" AllowNew="true" AllowEdit="true" AllowUpdate="true" AllowDelete="true" AllowCancel="true">
		<foreignkey Name="book_id" Title="Book" ValueColumn="title"/>
		<varchar Name="title" Title="Chapter" Required="true"/>
	</pe:Editor>
	<br>
	<pe:Pie id="PagesPie" runat="server" RequiredProEdit="Books" ValueColumn="pages" NameColumn="title" Width="200"/>
	<p><a href="Tree.aspx">Category tree</a> | <a href="Tags.aspx">Book tags (many-to-many)</a> | <a href="Authors.aspx">Authors</a></p>
</form>
</body>
</html>
