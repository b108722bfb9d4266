-- GalmeVio database on MariaDB, in place of SQL Server: every table that the data classes in
-- src/Classes imply and every pr_ procedure that they call, in the plainest form that does what
-- the name and the callers say. Each parameter is named as the class sends it, without '@'.
-- Loading it again keeps the data: tables are created when missing, procedures are replaced,
-- reference data is inserted when missing.

CREATE TABLE IF NOT EXISTS Users (
    id_user INT AUTO_INCREMENT PRIMARY KEY,
    userName VARCHAR(20) NOT NULL UNIQUE,
    password VARCHAR(32) NOT NULL,
    password2 VARCHAR(32) NOT NULL DEFAULT '',
    fullName VARCHAR(50) NOT NULL DEFAULT '',
    mobile VARCHAR(10) NOT NULL DEFAULT '',
    gold BIGINT NOT NULL DEFAULT 0,
    silver BIGINT NOT NULL DEFAULT 0,
    isVisible BOOLEAN NOT NULL DEFAULT TRUE,
    id_level INT NOT NULL DEFAULT 1,
    tongTienThang BIGINT NOT NULL DEFAULT 0,
    isDaiLy BOOLEAN NOT NULL DEFAULT FALSE
);

CREATE TABLE IF NOT EXISTS Chat (
    id_chat INT AUTO_INCREMENT PRIMARY KEY,
    id_user INT NOT NULL,
    noiDung VARCHAR(200) NOT NULL,
    isVisible BOOLEAN NOT NULL DEFAULT TRUE,
    time DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS ChatPoker (
    id_ChatPoker TINYINT UNSIGNED AUTO_INCREMENT PRIMARY KEY,
    id_user INT NOT NULL,
    noiDung VARCHAR(200) NOT NULL,
    isVisible BOOLEAN NOT NULL DEFAULT TRUE,
    id_Chat_Poker INT NULL
);

CREATE TABLE IF NOT EXISTS GiftCodes (
    id_giftCode INT AUTO_INCREMENT PRIMARY KEY,
    ma_giftCode VARCHAR(20) NOT NULL UNIQUE,
    gold BIGINT NOT NULL,
    id_user INT NULL,
    isVisible BOOLEAN NOT NULL DEFAULT TRUE,
    start_time DATETIME NULL,
    end_time DATETIME NULL
);

CREATE TABLE IF NOT EXISTS KeoBongDa (
    id_keoBongDa INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(100) NOT NULL,
    time DATETIME NOT NULL,
    tyLeChapThangThua VARCHAR(20) NOT NULL DEFAULT '',
    tyLeChapTaiXiu VARCHAR(20) NOT NULL DEFAULT '',
    kqThangThua TINYINT UNSIGNED NOT NULL DEFAULT 0,
    kqTaiXiu TINYINT UNSIGNED NOT NULL DEFAULT 0,
    kqGiaoBong TINYINT UNSIGNED NOT NULL DEFAULT 0,
    kqChanLe TINYINT UNSIGNED NOT NULL DEFAULT 0,
    isVisible BOOLEAN NOT NULL DEFAULT TRUE
);

CREATE TABLE IF NOT EXISTS LoaiBanBongDa (
    id_loaiBanBongDa TINYINT UNSIGNED PRIMARY KEY,
    name VARCHAR(50) NOT NULL,
    isVisible BOOLEAN NOT NULL DEFAULT TRUE
);

CREATE TABLE IF NOT EXISTS BanBongDa (
    id_BanBongDa INT AUTO_INCREMENT PRIMARY KEY,
    id_keoBongDa INT NOT NULL,
    id_user INT NOT NULL,
    id_loaiBanBongDa TINYINT UNSIGNED NOT NULL,
    tyLeAn TINYINT UNSIGNED NOT NULL,
    tyLeBo TINYINT UNSIGNED NOT NULL,
    chuBanChon_ChuKhach BOOLEAN NOT NULL,
    betMoney BIGINT NOT NULL,
    betMoney_ConLai BIGINT NOT NULL,
    isVisible BOOLEAN NOT NULL DEFAULT TRUE,
    time DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS LichSuDatCuocBongDa (
    id_lichSuDatCuocBongDa INT AUTO_INCREMENT PRIMARY KEY,
    id_user INT NOT NULL,
    id_banBongDa INT NOT NULL,
    betMoney BIGINT NOT NULL,
    isVisible BOOLEAN NOT NULL DEFAULT TRUE,
    time DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS LichSuChuyenTien (
    id_lichSuChuyenTien INT AUTO_INCREMENT PRIMARY KEY,
    id_user_chuyen INT NOT NULL,
    id_user_nhan INT NOT NULL,
    soTienChuyen BIGINT NOT NULL,
    lyDoChuyenTien VARCHAR(200) NOT NULL DEFAULT '',
    time DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A mini round is open while startTime equals endTime; dice of 0 mean no result yet.
CREATE TABLE IF NOT EXISTS TaiXiuGames (
    id_taiXiu INT AUTO_INCREMENT PRIMARY KEY,
    startTime DATETIME NOT NULL,
    endTime DATETIME NOT NULL,
    resultDine1 TINYINT UNSIGNED NOT NULL DEFAULT 0,
    resultDine2 TINYINT UNSIGNED NOT NULL DEFAULT 0,
    resultDine3 TINYINT UNSIGNED NOT NULL DEFAULT 0,
    TongTienDatTai BIGINT NOT NULL DEFAULT 0,
    TongTienDatXiu BIGINT NOT NULL DEFAULT 0
);

-- betLocation true is Tài; lateMoney is the part of the stake given back.
CREATE TABLE IF NOT EXISTS LichSuTaiXiu (
    id_LichSuTaiXiu INT AUTO_INCREMENT PRIMARY KEY,
    id_taiXiu INT NOT NULL,
    id_user INT NOT NULL,
    betLocation BOOLEAN NOT NULL,
    betMoney BIGINT NOT NULL,
    lateMoney BIGINT NOT NULL DEFAULT 0,
    betTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS taiXiuHK (
    id_taiXiuHK INT AUTO_INCREMENT PRIMARY KEY,
    time DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    xiNgau1 TINYINT UNSIGNED NOT NULL DEFAULT 0,
    xiNgau2 TINYINT UNSIGNED NOT NULL DEFAULT 0,
    xiNgau3 TINYINT UNSIGNED NOT NULL DEFAULT 0,
    isVisible BOOLEAN NOT NULL DEFAULT TRUE,
    startEnd BOOLEAN NOT NULL DEFAULT TRUE
);

-- The live bet spots, ids as GalmeVio.Models.ViTriDatCuoc numbers them; tyLe is the payout
-- for one unit of stake.
CREATE TABLE IF NOT EXISTS ViTriDatCuoc (
    id_viTriDatCuoc TINYINT UNSIGNED PRIMARY KEY,
    ten_viTriDatCuoc VARCHAR(50) NOT NULL,
    tyLe TINYINT UNSIGNED NOT NULL
);

CREATE TABLE IF NOT EXISTS LichSuTaiXiu_HK (
    id_lichSuTaiXiu_HK INT AUTO_INCREMENT PRIMARY KEY,
    id_users INT NOT NULL,
    id_taiXiuHK INT NOT NULL,
    id_viTriDatCuoc TINYINT UNSIGNED NOT NULL,
    betMoney BIGINT NOT NULL,
    tienThang BIGINT NOT NULL DEFAULT 0,
    time DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS SuKien (
    id_SuKien INT AUTO_INCREMENT PRIMARY KEY,
    startTime DATETIME NOT NULL,
    endTime DATETIME NOT NULL,
    tieuDe VARCHAR(50) NOT NULL,
    link VARCHAR(200) NOT NULL DEFAULT '',
    isVisible BOOLEAN NOT NULL DEFAULT TRUE
);

CREATE TABLE IF NOT EXISTS TopTaiXiu (
    id_topTaiXiu TINYINT UNSIGNED AUTO_INCREMENT PRIMARY KEY,
    id_user SMALLINT NOT NULL,
    money INT NOT NULL,
    time DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS Online_Users (
    id_online_users INT AUTO_INCREMENT PRIMARY KEY,
    id_user INT NOT NULL,
    online_time DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    ipAddress VARCHAR(50) NULL,
    macAddress VARCHAR(50) NULL,
    devies_name VARCHAR(100) NULL,
    isOnline BOOLEAN NOT NULL DEFAULT TRUE
);

INSERT IGNORE INTO LoaiBanBongDa (id_loaiBanBongDa, name) VALUES
    (1, 'Thắng/Thua'), (2, 'Tài/Xỉu'), (3, 'Giao bóng'), (4, 'Chẵn lẻ');

INSERT IGNORE INTO ViTriDatCuoc (id_viTriDatCuoc, ten_viTriDatCuoc, tyLe) VALUES
    (1, 'Tài', 1), (2, 'Xỉu', 1), (3, 'Chẵn', 1), (4, 'Lẻ', 1), (5, 'Bộ ba bất kỳ', 30),
    (6, '4 điểm', 60), (7, '5 điểm', 30), (8, '6 điểm', 17), (9, '7 điểm', 12), (10, '8 điểm', 8),
    (11, '9 điểm', 6), (12, '10 điểm', 6), (13, '11 điểm', 6), (14, '12 điểm', 6), (15, '13 điểm', 8),
    (16, '14 điểm', 12), (17, '15 điểm', 17), (18, '16 điểm', 30), (19, '17 điểm', 60),
    (20, 'Đôi 1', 10), (21, 'Đôi 2', 10), (22, 'Đôi 3', 10), (23, 'Đôi 4', 10), (24, 'Đôi 5', 10), (25, 'Đôi 6', 10),
    (26, 'Mặt 1', 1), (27, 'Mặt 2', 1), (28, 'Mặt 3', 1), (29, 'Mặt 4', 1), (30, 'Mặt 5', 1), (31, 'Mặt 6', 1),
    (32, 'Bộ ba 1', 180), (33, 'Bộ ba 2', 180), (34, 'Bộ ba 3', 180), (35, 'Bộ ba 4', 180), (36, 'Bộ ba 5', 180), (37, 'Bộ ba 6', 180);

DELIMITER //

-- Users (clsUsers)
CREATE OR REPLACE PROCEDURE pr_Users_SelectOne(IN iid_user INT)
BEGIN
    SELECT id_user, userName, password, password2, fullName, mobile, gold, silver, isVisible, id_level, tongTienThang
    FROM Users WHERE id_user = iid_user;
END//

CREATE OR REPLACE PROCEDURE pr_Users_Update(IN iid_user INT, IN suserName VARCHAR(20), IN spassword VARCHAR(32),
    IN spassword2 VARCHAR(32), IN sfullName VARCHAR(50), IN smobile VARCHAR(10), IN lgold BIGINT, IN lsilver BIGINT,
    IN bisVisible BOOLEAN, IN iid_level INT, IN ltongTienThang BIGINT)
BEGIN
    UPDATE Users SET userName = suserName, password = spassword, password2 = spassword2, fullName = sfullName,
        mobile = smobile, gold = lgold, silver = lsilver, isVisible = bisVisible, id_level = iid_level,
        tongTienThang = ltongTienThang
    WHERE id_user = iid_user;
END//

CREATE OR REPLACE PROCEDURE pr_Users_SelectAll_Top10_Gold()
BEGIN
    SELECT id_user, fullName, gold, id_level FROM Users ORDER BY gold DESC, id_user LIMIT 10;
END//

CREATE OR REPLACE PROCEDURE pr_Users_SelectAll_Top10_DaiLy()
BEGIN
    SELECT id_user, userName, fullName, mobile FROM Users WHERE isDaiLy ORDER BY id_user LIMIT 10;
END//

CREATE OR REPLACE PROCEDURE pr_Users_SelectOne_With_Mobile(IN smobile VARCHAR(10))
BEGIN
    SELECT id_user FROM Users WHERE mobile = smobile;
END//

-- Chat, the general chat (clsChat)
CREATE OR REPLACE PROCEDURE pr_Chat_Insert(IN iid_user INT, IN snoiDung VARCHAR(200), OUT iid_chat INT)
BEGIN
    INSERT INTO Chat (id_user, noiDung) VALUES (iid_user, snoiDung);
    SET iid_chat = LAST_INSERT_ID();
END//

CREATE OR REPLACE PROCEDURE pr_Chat_SelectAll()
BEGIN
    SELECT c.id_chat, c.id_user, u.fullName, c.noiDung FROM Chat c JOIN Users u ON u.id_user = c.id_user
    WHERE c.isVisible ORDER BY c.id_chat DESC;
END//

CREATE OR REPLACE PROCEDURE pr_Chat_SelectAll_Top50()
BEGIN
    SELECT c.id_chat, c.id_user, u.fullName, c.noiDung FROM Chat c JOIN Users u ON u.id_user = c.id_user
    WHERE c.isVisible ORDER BY c.id_chat DESC LIMIT 50;
END//

-- ChatPoker, the chat of the live room (clsChatPoker)
CREATE OR REPLACE PROCEDURE pr_ChatPoker_Insert(IN iid_user INT, IN snoiDung VARCHAR(200), OUT byid_ChatPoker TINYINT UNSIGNED)
BEGIN
    INSERT INTO ChatPoker (id_user, noiDung) VALUES (iid_user, snoiDung);
    SET byid_ChatPoker = LAST_INSERT_ID();
END//

CREATE OR REPLACE PROCEDURE pr_ChatPoker_Update(IN iid_user INT, IN snoiDung VARCHAR(200))
BEGIN
    UPDATE ChatPoker SET noiDung = snoiDung WHERE id_user = iid_user;
END//

CREATE OR REPLACE PROCEDURE pr_ChatPoker_Delete(IN byid_ChatPoker TINYINT UNSIGNED)
BEGIN
    DELETE FROM ChatPoker WHERE id_ChatPoker = byid_ChatPoker;
END//

CREATE OR REPLACE PROCEDURE pr_ChatPoker_SelectOne(IN byid_ChatPoker TINYINT UNSIGNED)
BEGIN
    SELECT id_ChatPoker, id_user, noiDung, isVisible, id_Chat_Poker FROM ChatPoker WHERE id_ChatPoker = byid_ChatPoker;
END//

CREATE OR REPLACE PROCEDURE pr_ChatPoker_SelectAll()
BEGIN
    SELECT c.id_ChatPoker, c.id_user, u.fullName, c.noiDung FROM ChatPoker c JOIN Users u ON u.id_user = c.id_user
    WHERE c.isVisible ORDER BY c.id_ChatPoker DESC;
END//

CREATE OR REPLACE PROCEDURE pr_ChatPoker_SelectAll_Top50()
BEGIN
    SELECT c.id_ChatPoker, c.id_user, u.fullName, c.noiDung FROM ChatPoker c JOIN Users u ON u.id_user = c.id_user
    WHERE c.isVisible ORDER BY c.id_ChatPoker DESC LIMIT 50;
END//

-- GiftCodes (clsGiftCodes): only a code still unused and within its dates can be read.
CREATE OR REPLACE PROCEDURE pr_GiftCodes_SelectOne_Ma(IN sma_giftCode VARCHAR(20))
BEGIN
    SELECT id_giftCode, ma_giftCode, gold FROM GiftCodes
    WHERE ma_giftCode = sma_giftCode AND isVisible
        AND (start_time IS NULL OR start_time <= NOW()) AND (end_time IS NULL OR end_time >= NOW());
END//

CREATE OR REPLACE PROCEDURE pr_GiftCodes_Update(IN iid_giftCode INT, IN sma_giftCode VARCHAR(20), IN lgold BIGINT,
    IN iid_user INT, IN bisVisible BOOLEAN)
BEGIN
    UPDATE GiftCodes SET ma_giftCode = IFNULL(sma_giftCode, ma_giftCode), gold = IFNULL(lgold, gold),
        id_user = iid_user, isVisible = bisVisible
    WHERE id_giftCode = iid_giftCode;
END//

-- KeoBongDa, the football matches (clsKeoBongDa)
CREATE OR REPLACE PROCEDURE pr_KeoBongDa_SelectOne(IN iid_keoBongDa INT)
BEGIN
    SELECT id_keoBongDa, name, time, tyLeChapThangThua, tyLeChapTaiXiu, kqThangThua, kqTaiXiu, kqGiaoBong, kqChanLe, isVisible
    FROM KeoBongDa WHERE id_keoBongDa = iid_keoBongDa;
END//

CREATE OR REPLACE PROCEDURE pr_KeoBongDa_SelectAll()
BEGIN
    SELECT id_keoBongDa, name, time, tyLeChapThangThua, tyLeChapTaiXiu, kqThangThua, kqTaiXiu, kqGiaoBong, kqChanLe, isVisible
    FROM KeoBongDa ORDER BY time;
END//

CREATE OR REPLACE PROCEDURE pr_KeoBongDa_SelectAll_ChuaTongKet()
BEGIN
    SELECT id_keoBongDa, name, time FROM KeoBongDa WHERE kqThangThua = 0 ORDER BY time;
END//

-- LoaiBanBongDa, the four table types (clsLoaiBanBongDa)
CREATE OR REPLACE PROCEDURE pr_LoaiBanBongDa_SelectOne(IN byid_loaiBanBongDa TINYINT UNSIGNED)
BEGIN
    SELECT id_loaiBanBongDa, name, isVisible FROM LoaiBanBongDa WHERE id_loaiBanBongDa = byid_loaiBanBongDa;
END//

CREATE OR REPLACE PROCEDURE pr_LoaiBanBongDa_SelectAll()
BEGIN
    SELECT id_loaiBanBongDa, name, isVisible FROM LoaiBanBongDa ORDER BY id_loaiBanBongDa;
END//

-- BanBongDa, the users' football tables (clsBanBongDa)
CREATE OR REPLACE PROCEDURE pr_BanBongDa_Insert(IN iid_keoBongDa INT, IN iid_user INT, IN byid_loaiBanBongDa TINYINT UNSIGNED,
    IN bytyLeAn TINYINT UNSIGNED, IN bytyLeBo TINYINT UNSIGNED, IN bchuBanChon_ChuKhach BOOLEAN, IN lbetMoney BIGINT,
    IN lbetMoney_ConLai BIGINT, IN bisVisible BOOLEAN, OUT iid_BanBongDa INT)
BEGIN
    INSERT INTO BanBongDa (id_keoBongDa, id_user, id_loaiBanBongDa, tyLeAn, tyLeBo, chuBanChon_ChuKhach, betMoney, betMoney_ConLai, isVisible)
    VALUES (iid_keoBongDa, iid_user, byid_loaiBanBongDa, bytyLeAn, bytyLeBo, bchuBanChon_ChuKhach, lbetMoney, lbetMoney_ConLai, bisVisible);
    SET iid_BanBongDa = LAST_INSERT_ID();
END//

-- A field left unset (NULL) keeps the table's value.
CREATE OR REPLACE PROCEDURE pr_BanBongDa_Update(IN iid_BanBongDa INT, IN iid_keoBongDa INT, IN iid_user INT,
    IN byid_loaiBanBongDa TINYINT UNSIGNED, IN bytyLeAn TINYINT UNSIGNED, IN bytyLeBo TINYINT UNSIGNED,
    IN bchuBanChon_ChuKhach BOOLEAN, IN lbetMoney BIGINT, IN lbetMoney_ConLai BIGINT, IN bisVisible BOOLEAN)
BEGIN
    UPDATE BanBongDa SET id_keoBongDa = IFNULL(iid_keoBongDa, id_keoBongDa), id_user = IFNULL(iid_user, id_user),
        id_loaiBanBongDa = IFNULL(byid_loaiBanBongDa, id_loaiBanBongDa), tyLeAn = IFNULL(bytyLeAn, tyLeAn),
        tyLeBo = IFNULL(bytyLeBo, tyLeBo), chuBanChon_ChuKhach = IFNULL(bchuBanChon_ChuKhach, chuBanChon_ChuKhach),
        betMoney = IFNULL(lbetMoney, betMoney), betMoney_ConLai = IFNULL(lbetMoney_ConLai, betMoney_ConLai),
        isVisible = IFNULL(bisVisible, isVisible)
    WHERE id_BanBongDa = iid_BanBongDa;
END//

CREATE OR REPLACE PROCEDURE pr_BanBongDa_SelectOne(IN iid_BanBongDa INT)
BEGIN
    SELECT id_BanBongDa, id_keoBongDa, id_user, id_loaiBanBongDa, tyLeAn, tyLeBo, chuBanChon_ChuKhach, betMoney, betMoney_ConLai, isVisible, time
    FROM BanBongDa WHERE id_BanBongDa = iid_BanBongDa;
END//

-- The open tables of one type, on matches not yet settled.
CREATE OR REPLACE PROCEDURE pr_BanBongDa_Select_With_idLoaiBanBongDa(IN byid_loaiBanBongDa TINYINT UNSIGNED)
BEGIN
    SELECT b.id_BanBongDa, k.name, u.fullName, k.time, b.isVisible, b.betMoney, b.betMoney_ConLai, b.chuBanChon_ChuKhach,
        b.tyLeAn, b.tyLeBo, k.tyLeChapThangThua, k.tyLeChapTaiXiu
    FROM BanBongDa b JOIN KeoBongDa k ON k.id_keoBongDa = b.id_keoBongDa JOIN Users u ON u.id_user = b.id_user
    WHERE b.id_loaiBanBongDa = byid_loaiBanBongDa AND k.kqThangThua = 0
    ORDER BY b.id_BanBongDa DESC;
END//

-- The user's last 30 tables and bets: a table shows its stake and what is left of it, a bet its
-- stake and the side it took (the other side from the table's owner). The rows gather in a
-- table of their own so that each column keeps the type its reader casts to.
CREATE OR REPLACE PROCEDURE pr_BanBongDa_Select_With_Select_Top30(IN iid_user INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS LichSuBanBongDa;
    CREATE TEMPORARY TABLE LichSuBanBongDa (betMoney BIGINT, betMoney_ConLai BIGINT, chuBanChon_ChuKhach BOOLEAN,
        id_loaiBanBongDa TINYINT UNSIGNED, kqThangThua TINYINT UNSIGNED, tenKeo VARCHAR(100), tenLoai VARCHAR(50),
        tyLeChapTaiXiu VARCHAR(20), tyLeAn TINYINT UNSIGNED, tyLeBo TINYINT UNSIGNED, time DATETIME);
    INSERT INTO LichSuBanBongDa
        SELECT b.betMoney, b.betMoney_ConLai, b.chuBanChon_ChuKhach, b.id_loaiBanBongDa, k.kqThangThua, k.name, l.name,
            k.tyLeChapTaiXiu, b.tyLeAn, b.tyLeBo, b.time
        FROM BanBongDa b JOIN KeoBongDa k ON k.id_keoBongDa = b.id_keoBongDa JOIN LoaiBanBongDa l ON l.id_loaiBanBongDa = b.id_loaiBanBongDa
        WHERE b.id_user = iid_user;
    INSERT INTO LichSuBanBongDa
        SELECT d.betMoney, 0, NOT b.chuBanChon_ChuKhach, b.id_loaiBanBongDa, k.kqThangThua, k.name, l.name,
            k.tyLeChapTaiXiu, b.tyLeAn, b.tyLeBo, d.time
        FROM LichSuDatCuocBongDa d JOIN BanBongDa b ON b.id_BanBongDa = d.id_banBongDa
            JOIN KeoBongDa k ON k.id_keoBongDa = b.id_keoBongDa JOIN LoaiBanBongDa l ON l.id_loaiBanBongDa = b.id_loaiBanBongDa
        WHERE d.id_user = iid_user;
    SELECT * FROM LichSuBanBongDa ORDER BY time DESC LIMIT 30;
    DROP TEMPORARY TABLE LichSuBanBongDa;
END//

-- khoaKeo and khoaBan are false when the match or the table is locked.
CREATE OR REPLACE PROCEDURE pr_BanBongDa_SelectOne_KeoBD(IN iid_BanBongDa INT)
BEGIN
    SELECT k.isVisible AS khoaKeo, b.isVisible AS khoaBan, k.time AS thoiGianBatDau, b.betMoney_ConLai
    FROM BanBongDa b JOIN KeoBongDa k ON k.id_keoBongDa = b.id_keoBongDa WHERE b.id_BanBongDa = iid_BanBongDa;
END//

-- LichSuDatCuocBongDa, the bets on a football table (clsLichSuDatCuocBongDa)
CREATE OR REPLACE PROCEDURE pr_LichSuDatCuocBongDa_Insert(IN iid_user INT, IN iid_banBongDa INT, IN lbetMoney BIGINT,
    IN bisVisible BOOLEAN, OUT iid_lichSuDatCuocBongDa INT)
BEGIN
    INSERT INTO LichSuDatCuocBongDa (id_user, id_banBongDa, betMoney, isVisible) VALUES (iid_user, iid_banBongDa, lbetMoney, IFNULL(bisVisible, TRUE));
    SET iid_lichSuDatCuocBongDa = LAST_INSERT_ID();
END//

CREATE OR REPLACE PROCEDURE pr_LichSuDatCuocBongDa_SelectAll_IdBanBongDa(IN iid_banBongDa INT)
BEGIN
    SELECT d.id_lichSuDatCuocBongDa, d.id_user, u.fullName, d.betMoney AS tienCuoc, d.time
    FROM LichSuDatCuocBongDa d JOIN Users u ON u.id_user = d.id_user
    WHERE d.id_banBongDa = iid_banBongDa ORDER BY d.id_lichSuDatCuocBongDa;
END//

-- LichSuChuyenTien, gold transfers (clsLichSuChuyenTien)
CREATE OR REPLACE PROCEDURE pr_LichSuChuyenTien_Insert(IN iid_user_chuyen INT, IN iid_user_nhan INT, IN lsoTienChuyen BIGINT,
    IN slyDoChuyenTien VARCHAR(200), OUT iid_lichSuChuyenTien INT)
BEGIN
    INSERT INTO LichSuChuyenTien (id_user_chuyen, id_user_nhan, soTienChuyen, lyDoChuyenTien)
    VALUES (iid_user_chuyen, iid_user_nhan, lsoTienChuyen, IFNULL(slyDoChuyenTien, ''));
    SET iid_lichSuChuyenTien = LAST_INSERT_ID();
END//

-- The last 20 transfers the user sent or received, with both account names.
CREATE OR REPLACE PROCEDURE pr_LichSuChuyenTien_Select_Top20(IN iid_user INT)
BEGIN
    SELECT l.id_lichSuChuyenTien, l.id_user_chuyen, l.id_user_nhan, l.soTienChuyen, l.lyDoChuyenTien, l.time,
        c.userName AS tkChuyen, n.userName AS tkNhan
    FROM LichSuChuyenTien l JOIN Users c ON c.id_user = l.id_user_chuyen JOIN Users n ON n.id_user = l.id_user_nhan
    WHERE l.id_user_chuyen = iid_user OR l.id_user_nhan = iid_user
    ORDER BY l.id_lichSuChuyenTien DESC LIMIT 20;
END//

-- LichSuTaiXiu, the bets of the mini game (clsLichSuTaiXiu)
CREATE OR REPLACE PROCEDURE pr_LichSuTaiXiu_Insert(IN iid_taiXiu INT, IN iid_user INT, IN bbetLocation BOOLEAN,
    IN lbetMoney BIGINT, IN llateMoney BIGINT, OUT iid_LichSuTaiXiu INT)
BEGIN
    INSERT INTO LichSuTaiXiu (id_taiXiu, id_user, betLocation, betMoney, lateMoney)
    VALUES (iid_taiXiu, iid_user, bbetLocation, lbetMoney, IFNULL(llateMoney, 0));
    SET iid_LichSuTaiXiu = LAST_INSERT_ID();
    IF bbetLocation THEN
        UPDATE TaiXiuGames SET TongTienDatTai = TongTienDatTai + lbetMoney WHERE id_taiXiu = iid_taiXiu;
    ELSE
        UPDATE TaiXiuGames SET TongTienDatXiu = TongTienDatXiu + lbetMoney WHERE id_taiXiu = iid_taiXiu;
    END IF;
END//

-- The user's last bets of finished rounds: kq is the dice sum, tienDat the stake kept in play,
-- tienTraVe the part given back.
CREATE OR REPLACE PROCEDURE pr_LichSuTaiXiu_Select_With_IdUser(IN iid_user INT)
BEGIN
    SELECT l.id_taiXiu, l.betLocation, g.resultDine1 + g.resultDine2 + g.resultDine3 AS kq,
        l.betMoney - l.lateMoney AS tienDat, l.lateMoney AS tienTraVe, g.endTime, g.resultDine1, g.resultDine2, g.resultDine3
    FROM LichSuTaiXiu l JOIN TaiXiuGames g ON g.id_taiXiu = l.id_taiXiu
    WHERE l.id_user = iid_user AND g.resultDine1 > 0
    ORDER BY l.id_LichSuTaiXiu DESC LIMIT 50;
END//

CREATE OR REPLACE PROCEDURE pr_LichSuTaiXiu_SelectAll_IdTaiXiu(IN iid_taiXiu INT)
BEGIN
    SELECT l.id_taiXiu, u.fullName, l.betLocation, l.betMoney, l.lateMoney, l.betTime,
        g.resultDine1, g.resultDine2, g.resultDine3, g.TongTienDatTai, g.TongTienDatXiu
    FROM LichSuTaiXiu l JOIN Users u ON u.id_user = l.id_user JOIN TaiXiuGames g ON g.id_taiXiu = l.id_taiXiu
    WHERE l.id_taiXiu = iid_taiXiu ORDER BY l.id_LichSuTaiXiu;
END//

-- The bets of the newest round.
CREATE OR REPLACE PROCEDURE pr_LichSuTaiXiu_SelectAll_NoIdTaiXiu()
BEGIN
    CALL pr_LichSuTaiXiu_SelectAll_IdTaiXiu((SELECT MAX(id_taiXiu) FROM TaiXiuGames));
END//

-- This month's top winners: tienDat is the sum of the winning stakes.
CREATE OR REPLACE PROCEDURE pr_LichSuTaiXiu_Select_TopThang()
BEGIN
    SELECT u.id_user, u.fullName, u.id_level, CAST(SUM(l.betMoney - l.lateMoney) AS SIGNED) AS tienDat
    FROM LichSuTaiXiu l JOIN TaiXiuGames g ON g.id_taiXiu = l.id_taiXiu JOIN Users u ON u.id_user = l.id_user
    WHERE g.resultDine1 > 0 AND (g.resultDine1 + g.resultDine2 + g.resultDine3 > 10) = l.betLocation
        AND g.endTime >= DATE_FORMAT(NOW(), '%Y-%m-01')
    GROUP BY u.id_user, u.fullName, u.id_level ORDER BY tienDat DESC LIMIT 10;
END//

-- 1 when the user bet on Tài in the round, 0 on Xỉu, no row when not at all.
CREATE OR REPLACE PROCEDURE pr_LichSuTaiXiu_Select_With_IdTaiXiu_IdUser(IN iid_user INT, IN iid_taiXiu INT)
BEGIN
    SELECT betLocation FROM LichSuTaiXiu WHERE id_user = iid_user AND id_taiXiu = iid_taiXiu ORDER BY id_LichSuTaiXiu LIMIT 1;
END//

-- LichSuTaiXiu_HK, the bets of the live room (clsLichSuTaiXiu_HK)
CREATE OR REPLACE PROCEDURE pr_LichSuTaiXiu_HK_Insert(IN lbetMoney BIGINT, IN byid_viTriDatCuoc TINYINT UNSIGNED,
    IN iid_users INT, IN iid_taiXiuHK INT, OUT iid_lichSuTaiXiu_HK INT, IN ltienThang BIGINT)
BEGIN
    INSERT INTO LichSuTaiXiu_HK (betMoney, id_viTriDatCuoc, id_users, id_taiXiuHK, tienThang)
    VALUES (lbetMoney, byid_viTriDatCuoc, iid_users, iid_taiXiuHK, IFNULL(ltienThang, 0));
    SET iid_lichSuTaiXiu_HK = LAST_INSERT_ID();
END//

CREATE OR REPLACE PROCEDURE pr_LichSuTaiXiu_HK_Select_TopThang()
BEGIN
    SELECT u.id_user, u.fullName, u.id_level, CAST(SUM(l.tienThang) AS SIGNED) AS tienDat
    FROM LichSuTaiXiu_HK l JOIN Users u ON u.id_user = l.id_users
    WHERE l.tienThang > 0 AND l.time >= DATE_FORMAT(NOW(), '%Y-%m-01')
    GROUP BY u.id_user, u.fullName, u.id_level ORDER BY tienDat DESC LIMIT 10;
END//

CREATE OR REPLACE PROCEDURE pr_LichSuTaiXiu_HK_SelectAll_With_IdTaiXiuHk(IN iid_taiXiuHK INT)
BEGIN
    SELECT l.id_lichSuTaiXiu_HK, l.id_users, l.betMoney, l.id_viTriDatCuoc, v.tyLe, v.ten_viTriDatCuoc
    FROM LichSuTaiXiu_HK l JOIN ViTriDatCuoc v ON v.id_viTriDatCuoc = l.id_viTriDatCuoc
    WHERE l.id_taiXiuHK = iid_taiXiuHK ORDER BY l.id_lichSuTaiXiu_HK;
END//

-- The user's bets in the newest live round.
CREATE OR REPLACE PROCEDURE pr_LichSuTaiXiu_HK_Select_GanNhat_IdUser(IN iid_users INT)
BEGIN
    SELECT id_viTriDatCuoc, betMoney FROM LichSuTaiXiu_HK
    WHERE id_users = iid_users AND id_taiXiuHK = (SELECT MAX(id_taiXiuHK) FROM taiXiuHK) ORDER BY id_lichSuTaiXiu_HK;
END//

CREATE OR REPLACE PROCEDURE pr_LichSuTaiXiu_HK_SelectTop30_With_IdUsers(IN iid_users INT)
BEGIN
    SELECT l.id_taiXiuHK, t.xiNgau1, t.xiNgau2, t.xiNgau3, v.ten_viTriDatCuoc, l.betMoney, l.id_viTriDatCuoc, v.tyLe, l.tienThang, l.time
    FROM LichSuTaiXiu_HK l JOIN taiXiuHK t ON t.id_taiXiuHK = l.id_taiXiuHK JOIN ViTriDatCuoc v ON v.id_viTriDatCuoc = l.id_viTriDatCuoc
    WHERE l.id_users = iid_users ORDER BY l.id_lichSuTaiXiu_HK DESC LIMIT 30;
END//

-- SuKien, the events banner (clsSuKien)
CREATE OR REPLACE PROCEDURE pr_SuKien_Insert(IN dastartTime DATETIME, IN daendTime DATETIME, IN stieuDe VARCHAR(50),
    IN slink VARCHAR(200), IN bisVisible BOOLEAN, OUT iid_SuKien INT)
BEGIN
    INSERT INTO SuKien (startTime, endTime, tieuDe, link, isVisible) VALUES (dastartTime, daendTime, stieuDe, IFNULL(slink, ''), bisVisible);
    SET iid_SuKien = LAST_INSERT_ID();
END//

CREATE OR REPLACE PROCEDURE pr_SuKien_Update(IN iid_SuKien INT, IN dastartTime DATETIME, IN daendTime DATETIME,
    IN stieuDe VARCHAR(50), IN slink VARCHAR(200), IN bisVisible BOOLEAN)
BEGIN
    UPDATE SuKien SET startTime = dastartTime, endTime = daendTime, tieuDe = stieuDe, link = IFNULL(slink, ''), isVisible = bisVisible
    WHERE id_SuKien = iid_SuKien;
END//

CREATE OR REPLACE PROCEDURE pr_SuKien_Delete(IN iid_SuKien INT)
BEGIN
    DELETE FROM SuKien WHERE id_SuKien = iid_SuKien;
END//

CREATE OR REPLACE PROCEDURE pr_SuKien_SelectOne(IN iid_SuKien INT)
BEGIN
    SELECT id_SuKien, startTime, endTime, tieuDe, link, isVisible FROM SuKien WHERE id_SuKien = iid_SuKien;
END//

CREATE OR REPLACE PROCEDURE pr_SuKien_SelectAll()
BEGIN
    SELECT id_SuKien, startTime, endTime, tieuDe, link, isVisible FROM SuKien ORDER BY id_SuKien;
END//

-- The events shown now.
CREATE OR REPLACE PROCEDURE pr_SuKien_SelectAll_TonTai()
BEGIN
    SELECT id_SuKien, startTime, endTime, tieuDe, link, isVisible FROM SuKien
    WHERE isVisible AND endTime >= NOW() ORDER BY startTime;
END//

-- TaiXiuGames, the mini rounds (clsTaiXiuGames): the last 100 finished, oldest first.
CREATE OR REPLACE PROCEDURE pr_TaiXiuGames_Select_Top100()
BEGIN
    SELECT * FROM (SELECT id_taiXiu, startTime, endTime, resultDine1, resultDine2, resultDine3, TongTienDatTai, TongTienDatXiu
        FROM TaiXiuGames WHERE resultDine1 > 0 ORDER BY id_taiXiu DESC LIMIT 100) t ORDER BY id_taiXiu;
END//

CREATE OR REPLACE PROCEDURE pr_TaiXiuGames_Select_Top1()
BEGIN
    SELECT id_taiXiu, startTime, endTime, resultDine1, resultDine2, resultDine3, TongTienDatTai, TongTienDatXiu
    FROM TaiXiuGames ORDER BY id_taiXiu DESC LIMIT 1;
END//

-- taiXiuHK, the live rounds (clsTaiXiuHK); routine names are case-blind, so this one also
-- answers pr_taiXiuHK_Select_top1.
CREATE OR REPLACE PROCEDURE pr_TaiXiuHK_Select_Top100()
BEGIN
    SELECT * FROM (SELECT id_taiXiuHK, time, xiNgau1, xiNgau2, xiNgau3, isVisible, startEnd
        FROM taiXiuHK WHERE xiNgau1 > 0 ORDER BY id_taiXiuHK DESC LIMIT 100) t ORDER BY id_taiXiuHK;
END//

CREATE OR REPLACE PROCEDURE pr_taiXiuHK_Select_Top1()
BEGIN
    SELECT id_taiXiuHK, time, xiNgau1, xiNgau2, xiNgau3, isVisible, startEnd FROM taiXiuHK ORDER BY id_taiXiuHK DESC LIMIT 1;
END//

DELIMITER ;
