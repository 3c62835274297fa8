using System.IO;
using App.Models;
using DrareVo.Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class EngineTests : EngineTest
    {
        public class TestSingleton : NmZalderenMonoSingleton<TestSingleton> { }

        public class Receiver : NmZalderenMono
        {
            public IBinaryPacket Got;
            void OnAnswer(IBinaryPacket p) { Got = p; }
        }

        [Fact]
        public void SingletonSurvivesSceneLoadAndSecondCopyDestroysItself()
        {
            SceneManager.AddScene("a", typeof(Receiver));
            SceneManager.AddScene("b");
            SceneManager.LoadScene("a");
            EngineLoop.Step();
            TestSingleton first = TestSingleton.Instance;
            Receiver plain = Object.FindObjectOfType<Receiver>();
            Assert.NotNull(plain);

            TestSingleton second = new GameObject("copy").AddComponent<TestSingleton>();
            SceneManager.LoadScene("b");
            EngineLoop.Step();
            EngineLoop.Step();

            Assert.True(first != null);
            Assert.True(second == null);
            Assert.True(plain == null);
            Assert.Same(first, TestSingleton.Instance);
        }

        [Fact]
        public void DispatcherDeliversQueuedAnswerToMethodByNameNextFrame()
        {
            ZalderenDispatcher dispatcher = new GameObject("dispatcher").AddComponent<ZalderenDispatcher>();
            Receiver target = new GameObject("target").AddComponent<Receiver>();
            FlaggedRecord answer = new FlaggedRecord();
            dispatcher.AddZalderenMessage2(new NmZalderenAnswerInfo { TargetObject = target, TargetObjectMethod = "OnAnswer", AnswerMessage = answer });
            Assert.Null(target.Got);
            EngineLoop.Step();
            Assert.Same(answer, target.Got);
        }
    }
}
