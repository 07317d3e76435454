/*
 * Drives the blog utilities for posts, authors, categories, comments and post-to-category links
 * through a Site whose Run executes a lambda, then parses the files read back with site.AppData to
 * check what was stored. Each test makes its own Site inside a using block, so the XML files start
 * fresh per test. The helpers Post, Link and Comment add one record, assert that the add returned
 * true, and return the new guid for later calls. Within a test the steps build on each other, so a
 * reordered or removed step changes what later asserts see.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Branodex.Tests
{
    public class BlogTests
    {
        // Helpers run inside the site's domain (called from the static lambdas).
        private static Guid Post(string title, Guid author, int day, bool active, string html)
        {
            // The day lands in January 2024 and must be 1 to 31, or the DateTime constructor
            // throws. Tests pick days to set the date order, and LoadSingleBlog later expects the
            // "About " + title text back.
            var blog = new Blog
            {
                BlogGuid = Guid.NewGuid(), BlogActive = active, BlogDate = new DateTime(2024, 1, day), BlogTitle = title,
                BlogAuthorGuid = author, BlogShortDescription = "About " + title, BlogHtml = html, BlogTags = "news"
            };
            // The returned guid is the one made here, so callers can link, comment on or load the
            // post afterwards.
            Assert.True(BlogUtilities.AddBlog(blog));
            return blog.BlogGuid;
        }

        private static Guid Link(Guid blog, Guid category)
        {
            // Neither guid is checked against stored posts or categories, which lets tests link
            // random guids as outside links.
            var link = new BlogInCategory { BlogInCategoryGuid = Guid.NewGuid(), BlogCategoryGuid = category, BlogGuid = blog };
            Assert.True(BlogInCategoryUtilities.AddBlogInCategory(link));
            return link.BlogInCategoryGuid;
        }

        private static Guid Comment(Guid blog, int day, bool active, string text)
        {
            // The name carries markup so that the tests can see tags removed on the way in: the
            // stored name comes back as "Ann".
            var comment = new BlogComment
            {
                BlogCommentGuid = Guid.NewGuid(), BlogGuid = blog, BlogCommentActive = active, BlogCommentName = "<b>Ann</b>",
                BlogCommentEmail = "ann@example.com", BlogCommentText = text, BlogCommentDate = new DateTime(2024, 2, day),
                BlogCommentWebsite = "http://ann.example"
            };
            Assert.True(BlogCommentUtilities.AddComment(comment));
            return comment.BlogCommentGuid;
        }

        /// <summary>
        /// Returns an array rather than a lazy sequence, so Assert.Equal compares titles in order.
        /// </summary>
        private static string[] Titles(IEnumerable<Blog> blogs)
        {
            return blogs.Select(b => b.BlogTitle).ToArray();
        }

        [Fact]
        public void AddLoadSearchViewFlipUpdateAndDeleteBlogPosts()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid author = Guid.NewGuid(), category = Guid.NewGuid();
                    Guid first = Post("First post", author, 1, true, "<p>Hello world</p>");
                    Guid second = Post("Second post", author, 2, true, "<p>Other</p>");
                    Link(first, category);
                    Link(second, category);
                    // Both posts are active and linked to the same category, so the plain,
                    // category and author lists all hold both.
                    Assert.Equal(new[] { "First post", "Second post" }, Titles(BlogUtilities.LoadActiveBlogs()));
                    Assert.Equal(new[] { "First post", "Second post" }, Titles(BlogUtilities.LoadActiveBlogsByCategory(category)));
                    Assert.Equal(2, BlogUtilities.LoadActiveBlogsByAuthor(author).Count());
                    // "world" appears only in the first post's HTML, which shows that the search
                    // looks at the body as well as the title.
                    Assert.Equal(new[] { "First post" }, Titles(BlogUtilities.LoadActiveBlogsBySearchTerm("world")));
                    Blog loaded = BlogUtilities.LoadSingleBlog(first);
                    Assert.Equal("<p>Hello world</p>", loaded.BlogHtml);
                    Assert.Equal("About First post", loaded.BlogShortDescription);
                    Assert.Equal(new DateTime(2024, 1, 1), loaded.BlogDate);

                    // No view was recorded before, so one AddBlogView call must leave BlogViews at
                    // exactly 1.
                    Assert.True(BlogUtilities.AddBlogView(first));
                    Assert.Equal(1, BlogUtilities.LoadSingleBlog(first).BlogViews);
                    // FlipBlogStatus turns the active second post inactive, so the active author
                    // list below drops it.
                    Assert.True(BlogUtilities.FlipBlogStatus(second));
                    Assert.False(BlogUtilities.LoadSingleBlog(second).BlogActive);
                    Assert.Equal(new[] { "First post" }, Titles(BlogUtilities.LoadActiveBlogsByAuthor(author)));

                    loaded.BlogTitle = "Renamed post";
                    loaded.BlogHtml = "<p>New body</p>";
                    Assert.True(BlogUtilities.UpdateFullBlog(loaded));
                    // The string overload of LoadSingleBlog finds the post by its new title
                    // regardless of case, which proves that UpdateFullBlog stored both the title
                    // and the body.
                    Assert.Equal("<p>New body</p>", BlogUtilities.LoadSingleBlog("renamed POST").BlogHtml);

                    Assert.True(BlogUtilities.DeleteBlog(first));
                    Assert.Null(BlogUtilities.LoadSingleBlog(first));
                });
                // Single throws unless exactly one post is left, and its active attribute must
                // read "false" because the flip was saved to the file.
                XElement stored = XDocument.Parse(site.AppData("blogs.xml")).Root.Elements("blog").Single();
                Assert.Equal("Second post", (string)stored.Element("title"));
                Assert.Equal("false", (string)stored.Attribute("active"));
            }
        }

        [Fact]
        public void AddLoadUpdateToggleAndDeleteBlogAuthors()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid zed = Guid.NewGuid(), amy = Guid.NewGuid();
                    // Zed is active and has an avatar; Amy is inactive and has none. This mix lets
                    // each list below show its filter.
                    Assert.True(BlogAuthorUtilities.AddAuthor(new BlogAuthor { BlogAuthorGuid = zed, BlogAuthorName = "Zed", BlogAuthorActive = true, BlogAuthorDescription = "<b>Writes</b>", BlogAuthorAvatar = "zed.png" }));
                    Assert.True(BlogAuthorUtilities.AddAuthor(new BlogAuthor { BlogAuthorGuid = amy, BlogAuthorName = "Amy", BlogAuthorActive = false, BlogAuthorDescription = "Quiet" }));

                    // Active filtering, name ordering, and the description without its CDATA markers in every list.
                    BlogAuthor active = BlogAuthorUtilities.LoadActiveAuthors().Single();
                    Assert.Equal(zed, active.BlogAuthorGuid);
                    Assert.Equal("<b>Writes</b>", active.BlogAuthorDescription);
                    // Amy's description comes first even though Zed was added first, so the full
                    // list is ordered by name and includes inactive authors.
                    Assert.Equal(new[] { "Quiet", "<b>Writes</b>" }, BlogAuthorUtilities.LoadAllAuthors().Select(a => a.BlogAuthorDescription).ToArray());
                    Assert.Equal(new[] { "Amy", "Zed" }, BlogAuthorUtilities.LoadAuthors().Select(a => a.BlogAuthorName).ToArray());
                    Assert.Equal("zed.png", BlogAuthorUtilities.LoadAuthor(zed).BlogAuthorAvatar);

                    // LoadAuthor finds only active authors; LoadAuthorByName finds either.
                    Assert.Equal(Guid.Empty, BlogAuthorUtilities.LoadAuthor(amy).BlogAuthorGuid);
                    Assert.Equal(amy, BlogAuthorUtilities.LoadAuthorByName("AMY").BlogAuthorGuid);
                    // This makes the inactive Amy active, so the case-insensitive active look-up
                    // by name then finds her.
                    Assert.True(BlogAuthorUtilities.UpdateBlogAuthorActive(amy));
                    Assert.Equal("Amy", BlogAuthorUtilities.LoadActiveAuthorByName("amy").BlogAuthorName);

                    // The update replaces the name, flag and description, so Zed becomes the
                    // inactive Zoe and only Amy stays in the active list.
                    Assert.True(BlogAuthorUtilities.UpdateBlogAuthor(new BlogAuthor { BlogAuthorGuid = zed, BlogAuthorName = "Zoe", BlogAuthorActive = false, BlogAuthorDescription = "Retired" }));
                    Assert.Equal("Retired", BlogAuthorUtilities.LoadAuthorByName("Zoe").BlogAuthorDescription);
                    Assert.Equal(new[] { "Amy" }, BlogAuthorUtilities.LoadActiveAuthors().Select(a => a.BlogAuthorName).ToArray());

                    // DeleteAuthor takes the guid as a string, while LoadSingleAuthor takes a Guid
                    // and returns null once the record is gone.
                    Assert.True(BlogAuthorUtilities.DeleteAuthor(zed.ToString()));
                    Assert.Null(BlogAuthorUtilities.LoadSingleAuthor(zed));
                });
                Assert.Single(XDocument.Parse(site.AppData("blogauthors.xml")).Root.Elements("blogauthor"));
            }
        }

        [Fact]
        public void AddLoadUpdateOrderToggleAndDeleteBlogCategories()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid news = Guid.NewGuid(), archive = Guid.NewGuid();
                    // News is active with order 2; Archive is inactive with order 1. The asserts
                    // then separate the active filter from the ordering.
                    Assert.True(BlogCategoryUtilities.AddCategory(new BlogCategory { BlogCategoryGuid = news, BlogCategoryName = "News", BlogCategoryActive = true, BlogCategoryOrder = 2, BlogCategoryShortDescription = "<i>Latest</i>", BlogCategoryLongDescription = "All the news" }));
                    Assert.True(BlogCategoryUtilities.AddCategory(new BlogCategory { BlogCategoryGuid = archive, BlogCategoryName = "Archive", BlogCategoryActive = false, BlogCategoryOrder = 1, BlogCategoryShortDescription = "Old" }));

                    // Active filtering, name ordering, and the short description without its CDATA markers in every list.
                    BlogCategory active = BlogCategoryUtilities.LoadActiveCategories().Single();
                    Assert.Equal(news, active.BlogCategoryGuid);
                    Assert.Equal("<i>Latest</i>", active.BlogCategoryShortDescription);
                    // Archive's "Old" comes first, and both lists keep the inactive category.
                    Assert.Equal(new[] { "Old", "<i>Latest</i>" }, BlogCategoryUtilities.LoadCategories().Select(c => c.BlogCategoryShortDescription).ToArray());
                    Assert.Equal(new[] { "Old", "<i>Latest</i>" }, BlogCategoryUtilities.LoadAllCategories().Select(c => c.BlogCategoryShortDescription).ToArray());
                    Assert.Equal("All the news", BlogCategoryUtilities.LoadCategory(news).BlogCategoryLongDescription);

                    // LoadCategory(Guid) and LoadActiveCategoryByName find only active categories.
                    Assert.Equal(Guid.Empty, BlogCategoryUtilities.LoadCategory(archive).BlogCategoryGuid);
                    Assert.Equal(Guid.Empty, BlogCategoryUtilities.LoadActiveCategoryByName("archive").BlogCategoryGuid);
                    // LoadCategoryByName ignores case and finds inactive categories, unlike
                    // LoadActiveCategoryByName above.
                    Assert.Equal(archive, BlogCategoryUtilities.LoadCategoryByName("ARCHIVE").BlogCategoryGuid);
                    // UpdateBlogCategoryActive flips the flag: this call makes Archive active, and
                    // the same call below makes it inactive again.
                    Assert.True(BlogCategoryUtilities.UpdateBlogCategoryActive(archive.ToString()));
                    Assert.Equal(archive, BlogCategoryUtilities.LoadActiveCategoryByName("archive").BlogCategoryGuid);

                    // The new order must come back from LoadCategory, which News can pass because
                    // it is active.
                    Assert.True(BlogCategoryUtilities.UpdateBlogCategoryOrder(news.ToString(), 7));
                    Assert.Equal(7, BlogCategoryUtilities.LoadCategory(news).BlogCategoryOrder);
                    Assert.True(BlogCategoryUtilities.UpdateBlogCategory(new BlogCategory { BlogCategoryGuid = news, BlogCategoryName = "Updates", BlogCategoryActive = true, BlogCategoryOrder = 3, BlogCategoryShortDescription = "Fresh", BlogCategoryIcon = "u.png" }));

                    // The categories of one post: active ones it is linked to, by name.
                    Guid blog = Guid.NewGuid();
                    Link(blog, news);
                    Link(blog, archive);
                    // The link of another post to News must not count toward this post's
                    // categories.
                    Link(Guid.NewGuid(), news);
                    // The second flip makes Archive inactive again, so only the renamed News, now
                    // "Updates", remains in the post's active categories.
                    Assert.True(BlogCategoryUtilities.UpdateBlogCategoryActive(archive.ToString()));
                    BlogCategory linked = BlogCategoryUtilities.LoadActiveCategoriesByBlog(blog).Single();
                    Assert.Equal("Updates", linked.BlogCategoryName);
                    Assert.Equal("Fresh", linked.BlogCategoryShortDescription);
                    Assert.Equal("u.png", linked.BlogCategoryIcon);

                    // DeleteCategory also takes a string guid, and LoadSingleCategory returns null
                    // afterwards.
                    Assert.True(BlogCategoryUtilities.DeleteCategory(news.ToString()));
                    Assert.Null(BlogCategoryUtilities.LoadSingleCategory(news));
                });
                // Archive was flipped twice, so the one category left is stored inactive, with its
                // name held as an attribute.
                XElement stored = XDocument.Parse(site.AppData("blogcategories.xml")).Root.Elements("blogcategory").Single();
                Assert.Equal("Archive", (string)stored.Attribute("name"));
                Assert.Equal("false", (string)stored.Attribute("active"));
            }
        }

        [Fact]
        public void AddApproveLoadWithTitleAndDeleteBlogComments()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid blog = Post("Commented post", Guid.NewGuid(), 1, true, "body");
                    // The comment starts unapproved and carries a script tag to show how markup in
                    // the text is handled.
                    Guid comment = Comment(blog, 5, false, "Nice <script>alert(1)</script>post");

                    // Markup is stripped from the visitor's input, and the CDATA markers do not reach the reader.
                    BlogComment loaded = BlogCommentUtilities.LoadSingleComment(comment);
                    // Only the tags are removed; the text between them, "alert(1)", stays in the
                    // comment.
                    Assert.Equal("Nice alert(1)post", loaded.BlogCommentText);
                    Assert.Equal("Ann", loaded.BlogCommentName);
                    Assert.Equal(new DateTime(2024, 2, 5), loaded.BlogCommentDate);
                    Assert.Equal("Commented post", BlogCommentUtilities.LoadUnapprovedCommentsWithBlogTitle().Single().BlogTitle);
                    // The count takes in approved comments only, so it is 0 until the comment is
                    // switched on.
                    Assert.Equal(0, BlogCommentUtilities.GetBlogCommentCount(blog));

                    // SwitchCommentStatus approves the comment, moving it from the unapproved list
                    // to the recent list and raising the count to 1.
                    Assert.True(BlogCommentUtilities.SwitchCommentStatus(comment));
                    BlogCommentComplete shown = BlogCommentUtilities.LoadRecentCommentsWithBlogTitle(5).Single();
                    Assert.Equal("Commented post", shown.BlogTitle);
                    Assert.Equal("Nice alert(1)post", shown.BlogCommentText);
                    Assert.Equal(1, BlogCommentUtilities.GetBlogCommentCount(blog));
                    Assert.Empty(BlogCommentUtilities.LoadUnapprovedCommentsWithBlogTitle());

                    loaded.BlogCommentText = "Edited <em>text</em>";
                    loaded.BlogCommentActive = true;
                    // UpdateComment strips the tags from the edited text again, just as the add
                    // did.
                    Assert.True(BlogCommentUtilities.UpdateComment(loaded));
                    Assert.Equal("Edited text", BlogCommentUtilities.LoadAllActiveBlogComments(blog).Single().BlogCommentText);
                });
                XElement stored = XDocument.Parse(site.AppData("blogcomments.xml")).Root.Element("blogcomment");
                // The CDATA markers sit in the file as literal text inside the element, and the
                // loaders remove them before returning values.
                Assert.Equal("<![CDATA[Edited text]]>", (string)stored.Element("text"));
                site.Run(() =>
                {
                    // This second Run reads the guid back from storage, since the earlier lambda's
                    // variable is out of scope.
                    Guid comment = BlogCommentUtilities.LoadAllBlogComments().Single().BlogCommentGuid;
                    Assert.True(BlogCommentUtilities.DeleteComment(comment));
                    Assert.Empty(BlogCommentUtilities.LoadAllBlogComments());
                });
            }
        }

        [Fact]
        public void CommentsPostedAtOnceAreAllKept()
        {
            using (var site = new Site())
            {
                // RunAtOnce runs the lambda 8 times, with 10 comments each. The file must then
                // hold 80 elements, so no concurrent write may lose another's comment.
                site.RunAtOnce(8, () =>
                {
                    for (int i = 0; i < 10; i++)
                    {
                        Comment(Guid.NewGuid(), 1, true, "at once");
                    }
                });
                Assert.Equal(80, XDocument.Parse(site.AppData("blogcomments.xml")).Root.Elements().Count());
            }
        }

        [Fact]
        public void LinkCheckAndUnlinkBlogsInCategories()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid blog = Guid.NewGuid(), news = Guid.NewGuid(), tips = Guid.NewGuid();
                    Guid newsLink = Link(blog, news);
                    Guid tipsLink = Link(blog, tips);
                    Link(Guid.NewGuid(), news);
                    // CheckBlogInCategory takes the category first and the post second.
                    Assert.True(BlogInCategoryUtilities.CheckBlogInCategory(news, blog));
                    // The expected guids follow the order in which the links were added, and the
                    // other post's link to News is left out.
                    Assert.Equal(new[] { news, tips }, BlogInCategoryUtilities.LoadBlogsInCategoriesByBlogGuid(blog).Select(l => l.BlogCategoryGuid).ToArray());
                    Assert.Equal(3, BlogInCategoryUtilities.LoadBlogsInCategories().Count());
                    // LoadSingleBlogInCategory returns the stored XElement itself, so the post's
                    // guid is read from its blogguid attribute.
                    Assert.Equal(blog, (Guid)BlogInCategoryUtilities.LoadSingleBlogInCategory(newsLink).Attribute("blogguid"));

                    // RemoveBlogFromCategory takes the post first, the reverse of
                    // CheckBlogInCategory, and removes only the News link.
                    Assert.True(BlogInCategoryUtilities.RemoveBlogFromCategory(blog, news));
                    Assert.False(BlogInCategoryUtilities.CheckBlogInCategory(news, blog));
                    Assert.True(BlogInCategoryUtilities.CheckBlogInCategory(tips, blog));
                    // DeleteBlogInCategory removes a link by the link's own guid, leaving only the
                    // other post's link in the file.
                    Assert.True(BlogInCategoryUtilities.DeleteBlogInCategory(tipsLink));
                    Assert.Empty(BlogInCategoryUtilities.LoadBlogsInCategoriesByBlogGuid(blog));
                });
                Assert.Single(XDocument.Parse(site.AppData("blogincategories.xml")).Root.Elements("blogincategory"));
            }
        }

        [Fact]
        public void PostListsShowOnlyActivePostsAndRecentOnesNewestFirst()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid author = Guid.NewGuid(), category = Guid.NewGuid();
                    Guid old = Post("Old word", author, 1, true, "x");
                    Post("Newest", author, 9, true, "a word inside");
                    // The hidden post is dated day 8, later than Middle, so the recent lists prove
                    // that inactive posts are skipped and not just sorted last.
                    Guid hidden = Post("Hidden word", author, 8, false, "word");
                    Post("Middle", author, 5, true, "y");
                    Link(old, category);
                    Link(hidden, category);

                    // Newest (day 9) and Middle (day 5) come first, newest first. Asking for 10
                    // below returns only the 3 active posts.
                    Assert.Equal(new[] { "Newest", "Middle" }, Titles(BlogUtilities.LoadRecentBlogs(2)));
                    Assert.Equal(new[] { "Newest", "Middle", "Old word" }, Titles(BlogUtilities.LoadRecentBlogs(10)));
                    // "word" matches the title of "Old word" and the body of "Newest"; the hidden
                    // post matches both but is inactive.
                    Assert.Equal(new[] { "Old word", "Newest" }, Titles(BlogUtilities.LoadActiveBlogsBySearchTerm("word")));
                    Assert.Equal(new[] { "Old word" }, Titles(BlogUtilities.LoadActiveBlogsByCategory(category)));
                    // LoadBlogsByAuthor includes the inactive post, so all 4 are counted.
                    Assert.Equal(4, BlogUtilities.LoadBlogsByAuthor(author).Count());
                    Assert.Equal(3, BlogUtilities.LoadActiveBlogs().Count());

                    // Unknown posts: the status and view calls say false, the single load gives null.
                    Guid unknown = Guid.NewGuid();
                    Assert.False(BlogUtilities.FlipBlogStatus(unknown));
                    Assert.False(BlogUtilities.AddBlogView(unknown));
                    Assert.False(BlogUtilities.UpdateBlogStatus(unknown, true));
                    Assert.Null(BlogUtilities.LoadSingleBlog(unknown));
                    // UpdateBlogStatus sets the flag directly. Once the hidden post is active, the
                    // category list holds both linked posts.
                    Assert.True(BlogUtilities.UpdateBlogStatus(hidden, true));
                    Assert.Equal(2, BlogUtilities.LoadActiveBlogsByCategory(category).Count());
                });
            }
        }

        [Fact]
        public void CommentListsFilterByApprovalAndBlogAndComeNewestFirst()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid first = Post("First", Guid.NewGuid(), 1, true, "a");
                    Guid second = Post("Second", Guid.NewGuid(), 2, true, "b");
                    // The comment dates are February 3, 20, 10, 15 and 25; "waiting" is unapproved
                    // and "orphan" is on a post that was never added.
                    Comment(first, 3, true, "early");
                    Comment(first, 20, true, "late");
                    Comment(first, 10, false, "waiting");
                    Comment(second, 15, true, "other");
                    Comment(Guid.NewGuid(), 25, true, "orphan");

                    // Approved comments only, newest first, including the orphan, because this
                    // list needs no post.
                    Assert.Equal(new[] { "orphan", "late", "other", "early" }, BlogCommentUtilities.LoadRecentComments(10).Select(c => c.BlogCommentText).ToArray());
                    Assert.Equal(new[] { "orphan", "late" }, BlogCommentUtilities.LoadRecentComments(2).Select(c => c.BlogCommentText).ToArray());
                    // The orphan is missing here because it has no post to supply a title.
                    Assert.Equal(new[] { "late", "other", "early" }, BlogCommentUtilities.LoadRecentCommentsWithBlogTitle(10).Select(c => c.BlogCommentText).ToArray());
                    // Per post, both approved and unapproved comments are listed newest first: day
                    // 20, 10, then 3.
                    Assert.Equal(new[] { "late", "waiting", "early" }, BlogCommentUtilities.LoadAllBlogComments(first).Select(c => c.BlogCommentText).ToArray());
                    Assert.Equal(new[] { "late", "early" }, BlogCommentUtilities.LoadAllActiveBlogComments(first).Select(c => c.BlogCommentText).ToArray());
                    Assert.Equal(new[] { "waiting" }, BlogCommentUtilities.LoadAllInActiveBlogComments().Select(c => c.BlogCommentText).ToArray());
                    Assert.Equal(4, BlogCommentUtilities.LoadAllCommentsWithBlogTitle().Count());
                    // The 4 approved and 1 unapproved comments across all posts add up to the 5
                    // added.
                    Assert.Equal(5, BlogCommentUtilities.LoadAllActiveBlogComments().Count() + BlogCommentUtilities.LoadAllInActiveBlogComments().Count());
                    Assert.Equal(2, BlogCommentUtilities.GetBlogCommentCount(first));
                    Assert.False(BlogCommentUtilities.SwitchCommentStatus(Guid.NewGuid()));
                });
            }
        }

        [Fact]
        public void DeletingAnAuthorsPostsUnlinksTheirCategoriesAndBlogCommentsGoPerPost()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid author = Guid.NewGuid(), category = Guid.NewGuid();
                    Guid shown = Post("Shown", author, 1, true, "a");
                    Guid draft = Post("Draft", author, 2, false, "b");
                    Guid kept = Post("Kept", Guid.NewGuid(), 3, true, "c");
                    Link(shown, category);
                    Link(draft, category);
                    Link(kept, category);
                    Comment(shown, 1, true, "on shown");
                    Comment(shown, 2, false, "also on shown");
                    Comment(kept, 3, true, "on kept");

                    // Both of the author's posts go, the inactive draft included, along with their
                    // category links, while the other author's post and link remain.
                    Assert.True(BlogUtilities.DeleteBlogsByAuthor(author));
                    Assert.Equal(new[] { "Kept" }, Titles(BlogUtilities.LoadAllBlogs()));
                    Assert.Equal(new[] { kept }, BlogInCategoryUtilities.LoadBlogsInCategories().Select(l => l.BlogGuid).ToArray());

                    // DeleteBlogComments removes every comment of the shown post, approved or not,
                    // leaving only the kept post's comment.
                    Assert.True(BlogCommentUtilities.DeleteBlogComments(shown));
                    Assert.Equal(new[] { "on kept" }, BlogCommentUtilities.LoadAllBlogComments().Select(c => c.BlogCommentText).ToArray());
                });
            }
        }
    }
}
