<%@ Page Language="C#" %>
<%@ Import Namespace="Branodex" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!String.IsNullOrEmpty(Request.QueryString["question"]))
        {
            FaqUtilities.AddFaq("true", Request.QueryString["question"], Request.QueryString["answer"] ?? "");
        }
        Faqs.Text = Server.HtmlEncode(FaqUtilities.LoadAllFaqs());
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Branodex FAQs</title></head>
<body>
    <h1>FAQs</h1>
    <pre><asp:Literal ID="Faqs" runat="server" /></pre>
</body>
</html>
