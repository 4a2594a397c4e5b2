<%@ Page Language="C#" Inherits="BasePage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Saved</title>
</head>
<body>
    <p>Form No. <%= FormId %> is saved and mailed.</p>
</body>
</html>
