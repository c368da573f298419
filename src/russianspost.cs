using System;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;

namespace pocta
{
    public class russianspost
    {
        /// <summary>
        /// Sent unchanged as the ms1 query value on every request.
        /// </summary>
        public int mss = 1;
        public string tokenn = "YOUR_API_TOKEN";
        public string server = "https://tracking-proxy.example/php_client1.php";
        #region Индексы значений из массива распаршонного нами

        /// <summary>
        /// Индекс штрихкода
        /// </summary>
        public int barcode {
            get { return 0; }
        }

        /// <summary>
        /// Индекс статуса
        /// </summary>
        public int statys {
            get { return 1; }
        }

        /// <summary>
        /// Индекс индекса почтового отделения
        /// </summary>
        public int indexpoluk {
            get { return 2; }
        }

        /// <summary>
        /// Индекс имени почтового отделения
        /// </summary>
        public int namepoluk {
            get { return 3; }
        }

        /// <summary>
        /// Индекс типа ОТ почтового отделения (Как тип до этого - ОПС / ММПО / ОПСТ и т д)
        /// </summary>
        public int typeot {
            get { return 4; }
        }

        /// <summary>
        /// Индекс массы отправления в граммах
        /// </summary>
        public int massa {
            get { return 5; }
        }
        /// <summary>
        /// Индекс отправителя
        /// </summary>
        public int ot {
            get { return 6; }
        }

        /// <summary>
        /// Индекс получателя
        /// </summary>
        public int dod {
            get { return 7; }
        }

        #endregion

        private WebRequest request;

        #region Методы по получению данных

        /// <summary>
        /// Метод по получению данных от сервера
        /// </summary>
        /// <param name="login">Ваш логин путем РегСтроки - https://tracking.russianpost.ru кабинет OpenAPI</param>
        /// <param name="password">Ваш пароль путем РегСтроки</param>
        /// <param name="trackcode">Трек-код</param>
        public void connect(string login, string password, string trackcode)
        {
            // Builds the request only; nothing is sent until getdata() is called. Null arguments
            // become empty query values, and each value is escaped so '&' or '=' in a password
            // cannot split the query.
            request = WebRequest.Create(server + "?login=" + Uri.EscapeDataString(login ?? "") + "&passw=" + Uri.EscapeDataString(password ?? "") + "&code=" + Uri.EscapeDataString(trackcode ?? "") + "&ms1=" + mss + "&token=" + Uri.EscapeDataString(tokenn ?? "") + "&type=json");
        }

        /// <summary>
        /// Метод по отключению от сервера
        /// </summary>
        public void disconnect()
        {
            // A later getdata() without a new connect() throws InvalidOperationException.
            request = null;
        }
        /// <summary>
        /// Метод по получению сырых данных от сервера
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public string getdata()
        {
            String input = "";

            // Calling getdata() before connect() or after disconnect() throws instead of returning
            // an empty string.
            if (request != null)
            {
                WebResponse response = request.GetResponse();

                using (Stream stream = response.GetResponseStream())
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        String line = "";
                        // ReadLine drops line breaks, so a multi-line JSON reply is joined into
                        // one string; JSON parsing still works because the breaks are only
                        // whitespace.
                        while ((line = sr.ReadLine()) != null)
                        {
                            input += line;
                        }
                    }
                }

                // The response is closed even if the reply is empty, but not when reading throws.
                response.Close();
            }
            else
            {
                throw new InvalidOperationException("Не было произведено подключение к серверу");
            }

            return input;
        }

        /// <summary>
        /// Метод по обработке сырых данных по индексу в ответном массиве string[]
        /// </summary>
        public String[] getdata(String text) {

            /// Распарсинг JSON данных - Разбиваем на объекты
            JObject json = JObject.Parse(text);

            /// Инициализация 'ответного' массива
            String[] getting = new string[9];

            /// Устанавливаем различные значения в массив через индексы от общепринятых до внутренних строковых элементов
            getting[barcode] = json["barcode"].ToString();
            getting[statys] = json["statys"].ToString();
            // Missing keys give null from the indexer, so ToString() throws
            // NullReferenceException; the reply must contain every key, including the nested poluk
            // and user objects.
            getting[indexpoluk] = json["poluk"]["index"].ToString();
            getting[namepoluk] = json["poluk"]["name"].ToString();
            getting[typeot] = json["typeot"].ToString();
            getting[massa] = json["massa"].ToString();
            getting[ot] = json["user"]["ot"].ToString();
            getting[dod] = json["user"]["do"].ToString();
            // Slot 8 holds the history as raw JSON text and has no matching index property; the
            // properties above cover slots 0 to 7 only.
            getting[8] = json["otsl"].ToString();


            /// Возвращаем массив
            return getting;
        }
        #endregion


    }
}
