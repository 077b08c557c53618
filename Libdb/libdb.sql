-- 図書館データベース: the empty database. Names are in half-width form; the program's full-width
-- spellings (Ｔ_検索テーブル, 選択用（学年）, 住所１) name the same tables and columns.
-- Primary keys refuse Null, as Jet's do.
CREATE TABLE 蔵書 (内部図書番号 INTEGER PRIMARY KEY AUTOINCREMENT, 種別コード INT, 登録番号 INT, 図書名 TEXT,
  図書名フリガナ TEXT, 著者名 TEXT, 著者名フリガナ TEXT, 出版社 TEXT, 出版年 INT, 叢書注記 TEXT, ISBN TEXT, 区別 TEXT,
  金額 CURRENCY, 分類№ TEXT, 所在 TEXT, 購入年度 INT, 配架位置 INT, 貸出中 BIT NOT NULL DEFAULT 0,
  予約中 BIT NOT NULL DEFAULT 0, 不明 BIT NOT NULL DEFAULT 0, テーマ TEXT, 備考 TEXT);
CREATE TABLE 貸出記録 (貸出コード INTEGER PRIMARY KEY AUTOINCREMENT, 貸出図書番号 INT, 利用者番号 INT, 貸出日 DATETIME,
  返却日 DATETIME, 実返却日 DATETIME, 返却完了 BIT NOT NULL DEFAULT 0, 備考 TEXT);
CREATE TABLE T_統計基本 (貸出図書番号 INT, 利用者番号 INT, 貸出日 DATETIME, 返却日 DATETIME, 実返却日 DATETIME,
  返却完了 BIT NOT NULL DEFAULT 0, 備考 TEXT);
CREATE TABLE 予約記録 (予約番号 INTEGER PRIMARY KEY AUTOINCREMENT, 図書登録番号 INT, 利用者番号 INT, 予約日 DATETIME,
  予約図書貸出済み BIT NOT NULL DEFAULT 0);
CREATE TABLE 図書館利用者 (利用者番号 INT NOT NULL PRIMARY KEY, 氏名 TEXT, 学年 TEXT, 組 INT, 番号 INT, 性別 INT, 現在貸出冊数 INT DEFAULT 0);
CREATE TABLE 利用者住所 (利用者番号 INT NOT NULL PRIMARY KEY, 郵便番号 TEXT, 住所1 TEXT, 住所2 TEXT, 電話番号 TEXT);
CREATE TABLE "選択用(蔵書種別)" (種別コード INT NOT NULL PRIMARY KEY, 種別 TEXT);
CREATE TABLE "選択用(学年)" (学年コード TEXT NOT NULL PRIMARY KEY, 学年 TEXT);
CREATE TABLE "選択用(組)" (クラスコード INT NOT NULL PRIMARY KEY, クラス TEXT);
CREATE TABLE "選択用(性別)" (性別コード INT NOT NULL PRIMARY KEY, 性別 TEXT);
CREATE TABLE "選択用(テーマ)" (区別 TEXT NOT NULL PRIMARY KEY);
CREATE TABLE "選択用(区別)" (区別 TEXT NOT NULL PRIMARY KEY);
CREATE TABLE "選択用(所在)" (所在 TEXT NOT NULL PRIMARY KEY);
CREATE TABLE "選択用(出版社)" (出版社 TEXT NOT NULL PRIMARY KEY);
CREATE TABLE "選択用(年号)" (年号 TEXT NOT NULL PRIMARY KEY);
CREATE TABLE "選択用(叢書注記)" (叢書注記 TEXT NOT NULL PRIMARY KEY);
CREATE TABLE T_分類番号 (ID INTEGER PRIMARY KEY AUTOINCREMENT, 分類 TEXT, 項目 TEXT);
CREATE TABLE T_配架位置 (配架位置 INT NOT NULL PRIMARY KEY, 名称 TEXT);
CREATE TABLE T_蔵書点検 (図書登録番号 INT, 点検日 DATETIME);
CREATE TABLE T_検索テーブル (内部図書番号 INT NOT NULL PRIMARY KEY, 図書名検索用 TEXT, 著者名検索用 TEXT);
INSERT INTO "選択用(学年)" VALUES ('1', '1年'), ('2', '2年'), ('3', '3年'), ('T', '教職員'), ('G', '卒業生');
INSERT INTO "選択用(組)" VALUES (0, '');
INSERT INTO "選択用(蔵書種別)" VALUES (1, '一般');
