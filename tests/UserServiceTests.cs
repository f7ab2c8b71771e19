/*
 * Checks the account calls through BUser and MakeTableClient, reading the service's effects from
 * files in the fixture's state folder. ValidateUser answers 1 when accepted, 0 for a wrong name or
 * password, 3 when that name is already logged in, and 4 when the service cannot be reached. Each
 * test registers its own account, so logins do not collide.
 */
using ElvoZa.QuickTableMaker.Client.BLayer;
using ElvoZa.QuickTableMaker.Client.CommonLib;
using ElvoZa.QuickTableMaker.Client.CommonLib.TableMakerService;
using System;
using System.IO;
using Xunit;

namespace ElvoZa.QuickTableMaker.Client.Tests
{
    /// <summary>
    /// The account calls of the login, register, settings and feedback windows, through BLayer
    /// against the service stand-in.
    /// </summary>
    [Collection("Service")]
    public class UserServiceTests
    {
        private readonly ServiceFixture _Service;

        public UserServiceTests(ServiceFixture service)
        {
            _Service = service;
        }

        private static string NewAccount()
        {
            return new BUser().RegisteUser();
        }

        private static int Login(string name, string pwd)
        {
            return BUser.ValidateUser(new UserToken { Name = name, Pwd = pwd });
        }

        [Fact]
        public void RegisteUser_GivesNewNumberedAccounts_ThatLogInWithTheDefaultPassword()
        {
            string first = NewAccount();
            string second = NewAccount();

            // Accounts are numbered, so two registrations in a row differ by one.
            Assert.Equal(long.Parse(first) + 1, long.Parse(second));
            Assert.Equal(1, Login(second, Constant.DefaultPwd));
        }

        [Fact]
        public void ValidateUser_AnswersOk_WrongNameOrPassword_AndAlreadyLoggedIn()
        {
            string name = NewAccount();

            Assert.Equal(0, Login(name, "wrong"));
            Assert.Equal(0, Login("no such user", Constant.DefaultPwd));
            Assert.Equal(1, Login(name, Constant.DefaultPwd));
            Assert.Equal(name, BUser._UserName);
            // A second login of the same name is answered 3, not 1.
            Assert.Equal(3, Login(name, Constant.DefaultPwd));
        }

        [Fact]
        public void ValidateUser_AnswersConnectionFailed_WhenTheServiceIsDown()
        {
            string name = NewAccount();
            // Stopping kills the process but keeps the state folder. The finally block restarts it
            // so later tests in the collection still find the service and earlier accounts.
            _Service.Stop();
            try
            {
                Assert.Equal(4, Login(name, Constant.DefaultPwd));
            }
            finally
            {
                _Service.Start();
            }
        }

        [Fact]
        public void SendHeartbeat_KeepsTheLoginLive()
        {
            string name = NewAccount();
            Assert.Equal(1, Login(name, Constant.DefaultPwd));

            // After the heartbeat the login is still live, so logging in again answers 3.
            BUser.SendHeartbeat();

            Assert.Equal(3, Login(name, Constant.DefaultPwd));
        }

        [Fact]
        public void ModifyPassword_ChecksTheOldPassword()
        {
            string name = NewAccount();

            // Null or empty means the change was made; any other text is the refusal.
            Assert.False(string.IsNullOrEmpty(BUser.ModifyPassword(name, "wrong", "new1")));
            Assert.True(string.IsNullOrEmpty(BUser.ModifyPassword(name, Constant.DefaultPwd, "new1")));

            Assert.Equal(0, Login(name, Constant.DefaultPwd));
            Assert.Equal(1, Login(name, "new1"));
        }

        [Fact]
        public void ModifyEmail_IsReadBackByRenderMail()
        {
            string name = NewAccount();

            BUser.ModifyEmail("someone@example.com", name);

            Assert.Equal("someone@example.com", BUser.RenderMail(name));
        }

        [Fact]
        public void GetBackEmail_Answers0WithoutAnAddress_And1WithTheMailInTheOutbox()
        {
            string name = NewAccount();
            // With no address stored the answer is 0. Once an address is stored the answer is 1,
            // and one mail named after the account appears in the outbox holding the address and
            // the default password.
            Assert.Equal(0, BUser.GetBackEmail(name));

            BUser.ModifyEmail("back@example.com", name);
            Assert.Equal(1, BUser.GetBackEmail(name));

            string mail = File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(_Service.StateFolder, "outbox"), name + "_*")));
            Assert.Contains("back@example.com", mail);
            Assert.Contains(Constant.DefaultPwd, mail);
        }

        [Fact]
        public void UserFeedback_IsStored()
        {
            // As FeedbackFrm sends it.
            FeedbackInfo fb = new FeedbackInfo { ContactInfo = "qq 12345", UserName = NewAccount(), Time = DateTime.Now, Feedback = "表格很好用" };
            // The client is disposed right after the call; the service is expected to have written
            // the account name, contact and text, including non-ASCII characters, to feedback.txt.
            using (MakeTableClient client = new MakeTableClient())
            {
                client.UserFeedback(fb);
            }

            string stored = File.ReadAllText(Path.Combine(_Service.StateFolder, "feedback.txt"));
            Assert.Contains(fb.UserName, stored);
            Assert.Contains("qq 12345", stored);
            Assert.Contains("表格很好用", stored);
        }
    }
}
