/*
 * Sends one multicast DNS PTR query for the first requested name and reports each reply that
 * carries both an SRV and an A record. FindAsync builds the query and passes it to MDnsClient with
 * a per-message handler and a completion callback that disposes the cancellation source. Any
 * exception during setup is swallowed, so callers get no error signal.
 */
#define SILVERLIGHT
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;

namespace mDNS
{
    public class DNSSDFinder
    {
        internal static readonly string multicastIP = SL2RT.StringX._(new ushort[] { 50, 22, 52, 46, 52, 174, 48, 46, 166, 53, 49 });
        internal const int multicastPort = 5353;
        internal const int unicastPort = 5354;
        internal const int MaxResultSize = 8000;

        /// <summary>
        /// Only listWhatToFind[0] is queried. An empty or null list throws inside the try, and the
        /// call returns without sending anything. The request timeout is twice seconds.
        /// </summary>
        public void FindAsync(List<string> listWhatToFind, int seconds, Action<Answer, Answer> FoundCallback)
        {
            try
            {
                ObjectEvent<Message> evt = new ObjectEvent<Message>(msg =>
                {
                    if (FoundCallback != null)
                    {
                        List<Answer> answers = new List<Answer>();
                        if (msg.AnswerEntries > 0)
                        {
                            answers.AddRange(msg.Answers);
                        }
                        if (msg.AdditionalEntries > 0)
                        {
                            answers.AddRange(msg.Additionals);
                        }
                        // Answers are added before additionals, so a record in the answer section
                        // wins over one in the additional section.
                        Answer srvAnswer = (from z in answers
                                            where z.Type == DNSType.SRV
                                            select z).FirstOrDefault<Answer>();
                        Answer addressAnswer = (from z in answers
                                                where z.Type == DNSType.A
                                                select z).FirstOrDefault<Answer>();
                        // Replies missing either record are dropped rather than reported
                        // partially.
                        if (srvAnswer != null && addressAnswer != null)
                        {
                            FoundCallback(srvAnswer, addressAnswer);
                        }
                    }
                });

                Message query = new Message();

                List<byte> bytes = Guid.NewGuid().ToByteArray().Take(2).ToList();
                // Two random bytes form the ID. For example, bytes 1 and 2 give 1*255+2 = 257. The
                // largest result, 255*255+255 = 65280, stays within UInt16.
                query.ID = (UInt16)((bytes[0] * 255) + bytes[1]);
                Question question = new Question(listWhatToFind[0]);
                question.Class = QClass.IN;
                question.Type = QType.PTR;
                query.Questions.Add(question);
                CancellationTokenSource vCancellationTokenSource = new CancellationTokenSource();
                MDnsClient vClient = new MDnsClient();

                vClient.NetworkRequestAsync(
                    query.GetBytes(), TimeSpan.FromSeconds(seconds * 2), 1, 0, evt, vCancellationTokenSource.Token,
                    () =>
                    {
                        try
                        {
                            // The empty catch keeps a dispose failure from escaping the client's
                            // completion callback.
                            vCancellationTokenSource.Dispose();
                            vCancellationTokenSource = null;
                        }
                        catch (Exception)
                        {
                        }
                    }
                );
            }
            catch (Exception)
            {
            }
        }
    }
}
